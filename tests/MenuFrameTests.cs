using GameMenu;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuFrameTests
	{
		/// <summary>The resident managers with the player, the supporter and the tutorials as the boot left them; then the menu scene, back from a battle.</summary>
		private static GameMenuManager OpenMenuBackFromABattle()
		{
			MenuWorld.Systems();
			Singleton<GlobalDataManager>.Instance.returnMenuType = RETURN_MENU_TYPE.RESULT_IN_GAME;
			Application.LoadLevel("GameMenu");
			Assert.True(World.RunUntil(() => Singleton<GlobalDataManager>.Instance.enableQuitOperation));
			return Singleton<GameMenuManager>.Instance;
		}

		[Fact]
		public void TheMenuOpensBackFromABattleOnTheMissionPageAndItsFooterSwitchesThePages()
		{
			GameMenuManager menu = OpenMenuBackFromABattle();
			Assert.Empty(EngineHost.Exceptions);
			Assert.Equal(MENUPRIMARYPAGE.MISSION, menu.nowPrimary);
			Transform footer = menu.footerManager.transform;
			Assert.True(footer.Find("MissionButton/Select").gameObject.activeSelf);

			menu.footerManager.PushButton("ShopButton");
			EngineHost.Run(1f, 1f / 30f);
			Assert.Equal(MENUPRIMARYPAGE.SHOP, menu.nowPrimary);
			Assert.True(footer.Find("ShopButton/Select").gameObject.activeSelf);
			Assert.False(footer.Find("MissionButton/Select").gameObject.activeSelf);
			Assert.Equal(-660f, menu.primaryRoot.transform.localPosition.x, 0);

			GameMenuMainPageManager_DummySample shop = menu.primaryPageRoot[1].GetComponent<GameMenuMainPageManager_DummySample>();
			GameObject secondPrefab = new GameObject("Second", typeof(GameMenuMainSecondary02Manager));
			shop.dummySecondaryPrefabs = new Object[] { secondPrefab, secondPrefab };
			shop.PushDummySecondaryButton("dummyButton02");
			EngineHost.Run(1f, 1f / 30f);
			GameMenuMainSecondary02Manager second = menu.secondaryRoot.GetComponentInChildren<GameMenuMainSecondary02Manager>();
			Assert.Equal(0f, menu.secondaryRoot.transform.localPosition.x, 0);
			second.PushBackButton();
			EngineHost.Run(1f, 1f / 30f);
			Assert.True(second == null);
			Assert.Equal(660f, menu.secondaryRoot.transform.localPosition.x, 0);
			Assert.Equal(MENUPRIMARYPAGE.SHOP, menu.nowPrimary);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TheMainPagesMedalButtonOpensTheMedalPageWithTheServersMedalsOfEachCategory()
		{
			{
				GameMenuManager menu = OpenMenuBackFromABattle();
				menu.footerManager.PushButton("MainButton");
				EngineHost.Run(1f, 1f / 30f);
				UICamera.Notify(menu.primaryPageRoot[0].transform.Find("ButtonToMEDAL").gameObject, "OnClick", null);
				Assert.True(World.RunUntil(() => menu.secondaryRoot.transform.localPosition.x == 0f));
				GameMenuMainMedal medals = menu.secondaryRoot.GetComponentInChildren<GameMenuMainMedal>();
				System.Func<string> shown = () => string.Join(",", System.Array.ConvertAll(medals.GetComponentsInChildren<GameMenuMainMedalList>(), l => l.data.AchName + l.data.NowCnt));
				Assert.Equal("Win3,Hit5", shown());
				medals.PushButton("ButtonToMission");
				Assert.Equal("Clear0", shown());
				Assert.Empty(EngineHost.Exceptions);
			}
		}
	}
}
