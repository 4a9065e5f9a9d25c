using GameMenu;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuPopupTests
	{
		private static T Popup<T>(string name) where T : Evac_PopupWindow
		{
			GameObject go = new GameObject(name, typeof(UIPanel));
			go.SetActive(false);
			return go.AddComponent<T>();
		}

		private static GameObject Button(Component parent, string name)
		{
			GameObject go = new GameObject(name, typeof(Evac_UIButton));
			go.transform.parent = parent.transform;
			return go;
		}

		private static UIToggle[] Toggles(Component parent, int group)
		{
			UIToggle off = new GameObject("Off").AddComponent<UIToggle>(), on = new GameObject("On").AddComponent<UIToggle>();
			off.transform.parent = parent.transform;
			on.transform.parent = parent.transform;
			off.group = on.group = group;
			return new[] { off, on };
		}

		[Fact]
		public void TheMainPageMenuOpensTheOptionsWhoseSwitchesMuteAndAreSavedOnClose()
		{
			GameObject system = MenuWorld.Systems();
			GameMenuMainPopupWindowOption option = Popup<GameMenuMainPopupWindowOption>("Option");
			UIToggle[][] toggles = { Toggles(option, 1), Toggles(option, 2), Toggles(option, 3) };
			Inspector.Set(option, "bgmToggle", toggles[0]);
			Inspector.Set(option, "seToggle", toggles[1]);
			Inspector.Set(option, "voiceToggle", toggles[2]);
			GameMenuMainPopupWindowMenu menu = Popup<GameMenuMainPopupWindowMenu>("Menu");
			menu.enableAutoClose = false;
			Inspector.Set(menu, "pagePrefabs", new[] { option.gameObject, null, null, null, null, null });
			Button(menu, "ButtonToOption");
			GameMenuMainPageManager main = new GameObject("MainPage").AddComponent<GameMenuMainPageManager>();
			Inspector.Set(main, "popupMenuPrefab", menu.gameObject);

			UICamera.Notify(Button(main, "ButtonToMENU"), "OnClick", null);
			Transform popups = Singleton<Evac_PopupWindowManager>.Instance.transform;
			GameMenuMainPopupWindowMenu openMenu = popups.GetComponentInChildren<GameMenuMainPopupWindowMenu>();
			Assert.True(openMenu.gameObject.activeSelf);
			GameObject toOption = openMenu.transform.Find("ButtonToOption").gameObject;
			toOption.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => openMenu.CallNextPage(toOption.name)));
			UICamera.Notify(toOption, "OnClick", null);
			GameMenuMainPopupWindowOption openOption = popups.GetComponentInChildren<GameMenuMainPopupWindowOption>();
			UIToggle bgmOn = openOption.transform.GetChild(1).GetComponent<UIToggle>();
			Assert.True(bgmOn.value);
			Assert.False(openOption.transform.GetChild(0).GetComponent<UIToggle>().value);

			bgmOn.onChange.Add(new EventDelegate(() => openOption.SwitchToggle(UIToggle.current)));
			bgmOn.value = false;
			Assert.Equal(0f, Singleton<GlobalDataManager>.Instance.optionData.bgmVolume);
			Assert.True(system.GetComponent<AudioSource>().mute == false && system.GetComponents<AudioSource>()[1].mute);
			openOption.Close();
			EngineHost.Step(1f / 30f);
			Assert.Equal(0f, Singleton<PlayerDataManager>.Instance.LoadSerializeData<SaveDataOption>().bgmVolume);
			Assert.True(openMenu.gameObject.activeSelf);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void EachItemGotSinceTheSnapshotOpensItsGetPopupInTurnWithItsCountBeforeAndAfter()
		{
			MenuWorld.Systems();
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
