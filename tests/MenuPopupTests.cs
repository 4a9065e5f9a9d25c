/*
 * Checks that the item-get dialog opens one popup at a time for each item whose count rose since
 * GlobalDataManager's snapshot, showing the count before and after. The counts are set on both
 * sides of SetBefforUserNum: item 1001 goes from 2 to 5 and item 1003 from 0 to 1. Item 1002 stays
 * at 4 and is not expected among the popups.
 */
using GameMenu;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuPopupTests
	{
		[Fact]
		public void EachItemGotSinceTheSnapshotOpensItsGetPopupInTurnWithItsCountBeforeAndAfter()
		{
			MenuWorld.Systems();
			// The item master names only items 1001 and 1003, and these names appear in the
			// expected label text.
			Singleton<MasterDataManager>.Instance.UpdateMasterData(
				"[{\"item_id\":1001,\"name_ja\":\"Film\"},{\"item_id\":1003,\"name_ja\":\"Dominator\"}]", MasterDataManager.MasterDataType.ITEM);
			ItemDataManager items = Singleton<ItemDataManager>.Instance;
			items.UpdateUserItems(new JSONObject("[{\"item_id\":1001,\"num\":2},{\"item_id\":1002,\"num\":4}]"));
			Singleton<GlobalDataManager>.Instance.SetBefforUserNum();
			items.UpdateUserItems(new JSONObject("[{\"item_id\":1001,\"num\":5},{\"item_id\":1002,\"num\":4},{\"item_id\":1003,\"num\":1}]"));

			Singleton<GlobalDataManager>.Instance.DialogItemGet();
			foreach (string expected in new[] { "[b]Film 2 5", "[b]Dominator 0 1" })
			{
				EngineHost.Step(1f / 30f);
				GameMenuPopupWindowItemGet popup = Singleton<Evac_PopupWindowCommunicationManager>.Instance.GetComponentInChildren<GameMenuPopupWindowItemGet>();
				// Substring(3) drops the first three characters of the before and after labels, so
				// only the counts are compared.
				Assert.Equal(expected, popup.ObjItemUse[1].GetComponent<UILabel>().text + " " + popup.ObjItemUse[2].GetComponent<UILabel>().text.Substring(3)
					+ " " + popup.ObjItemUse[3].GetComponent<UILabel>().text.Substring(3));
				UICamera.Notify(popup.transform.Find("ButtonToClose").gameObject, "OnClick", null);
				EngineHost.Step(1f / 30f);
			}
			Assert.Null(Singleton<Evac_PopupWindowCommunicationManager>.Instance.GetComponentInChildren<GameMenuPopupWindowItemGet>());
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
