using System;
using System.Linq;
using GameMenu;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The menu's main page through the host, from a new player's menu: the box, the menu popup's pages, the banner, the item stock
	/// and the medal-complete effect at the menu's start.</summary>
	public class MenuMainTests
	{

		[Fact]
		public void TheBoxListsThePresentsGetsOneThenAllAndEachGetLeavesTheServersBox()
		{
			GameMenuManager menu = MenuWorld.Menu();
			Assert.Equal(0, Host.Program.Steps("click", "ButtonToBOX", "wait", "2"));
			GameMenuMainBox box = menu.secondaryRoot.GetComponentInChildren<GameMenuMainBox>();
			Func<string> listed = () => string.Join(",", box.GetComponentsInChildren<GameMenuMainBoxList>().Select(l => l.data.BoxId + ":" + l.data.GetProcess));
			Assert.Equal("1:ログインボーナス,2:メンテナンスのお詫び", listed());

			Assert.Equal(0, Host.Program.Steps("click", "GameMenuMainBoxList(Clone)/ButtonToGet", "wait", "2"));
			Assert.Equal(("5", "8"), (World.Label("GameMenuMainPopupWindowBoxGetInfo(Clone)/ToUser/Before"), World.Label("GameMenuMainPopupWindowBoxGetInfo(Clone)/ToUser/After")));
			Assert.Equal("2:メンテナンスのお詫び", listed());

			Assert.Equal(0, Host.Program.Steps("click", "GameMenuMainPopupWindowBoxGetInfo(Clone)/ButtonToClose", "wait", "1", "click", "ButtonToAllGet", "wait", "2"));
			Assert.Equal("[b]フィルムｘ2", World.Label("GameMenuMainPopupWindowBoxGetInfoList(Clone)/Items"));
			Assert.Equal("", listed());
			Assert.Equal("No Items", box.transform.Find("PageNo1").GetComponent<UILabel>().text);
			Assert.Equal(2, World.Asked().Count(p => p == "api/present/receive"));
		}

		[Fact]
		public void TheMenusOptionTurnsTheBgmOffAndSavesItItsHelpShowsTheHelpPageAndItsTakeOverShowsTheMigrationAccount()
		{
			MenuWorld.Menu();
			Assert.Equal(0, Host.Program.Steps("click", "ButtonToMENU", "wait", "1", "click", "ButtonToOption", "wait", "1"));
			Assert.True(GameObject.Find("GameMenuMainPopupWindowOption(Clone)/Bgm/On").GetComponent<UIToggle>().value);
			Assert.Equal(0, Host.Program.Steps("click", "Bgm/Off", "wait", "1", "click", "GameMenuMainPopupWindowOption(Clone)/ButtonToClose", "wait", "1"));
			Assert.Equal(0f, Singleton<PlayerDataManager>.Instance.LoadSerializeData<SaveDataOption>().bgmVolume);
			Assert.Equal(1f, Singleton<GlobalDataManager>.Instance.optionData.seVolume);
			AudioSource[] audio = GameObject.Find("GlobalObject(Clone)").GetComponents<AudioSource>();
			Assert.True(audio[0].mute == false && audio[1].mute);

			Assert.Equal(0, Host.Program.Steps("click", "ButtonToHelp", "wait", "1"));
			Assert.Equal(GlobalDataManager.GAME_SERVER_PATH + "resource/helpList", UnityEngine.Object.FindObjectOfType<WebViewObject>().Url);
			Assert.Equal(0, Host.Program.Steps("click", "DialogButton(Clone)", "wait", "1"));

			Assert.Equal(0, Host.Program.Steps("click", "ButtonToTakeOver", "wait", "1", "click", "ButtonToStep", "wait", "1"));
			Assert.Equal("745848587", World.Label("GameMenuMainPopupWindowUserInfoTakeOver(Clone)/UserId"));
			Assert.Equal(("AKN745848587", "migrate-745848587"),
				(World.Label("GameMenuMainPopupWindowUserInfoTakeOverStep(Clone)/Id"), World.Label("GameMenuMainPopupWindowUserInfoTakeOverStep(Clone)/Pass")));
		}

		[Fact]
		public void ASerialCodeGoesToTheServerAndItsItemToTheBoxWhileAShortCodeOnlyWarns()
		{
			MenuWorld.Menu();
			Assert.Equal(0, Host.Program.Steps("click", "ButtonToMENU", "wait", "1", "click", "ButtonToSerial", "wait", "1", "click", "ButtonToSend", "wait", "1"));
			Assert.Equal("該当するキャンペーンが存在しません。", World.Label("GameMenuPopupWindowWarning(Clone)/Message"));
			Assert.DoesNotContain("api/serial/input", World.Asked());

			Assert.Equal(0, Host.Program.Steps("type", "Code0", "ABCD", "type", "Code1", "EFGH", "type", "Code2", "IJKL", "click", "ButtonToSend", "wait", "2"));
			Assert.Contains("api/serial/input", World.Asked());
			Assert.Equal(("[b]フィルム", "2"), (World.Label("GameMenuMainPopupWindowBoxGetInfo(Clone)/Name"), World.Label("GameMenuMainPopupWindowBoxGetInfo(Clone)/ToBox/Num")));
			Assert.Equal("3", World.Label("ButtonToBOX/Notice(Clone)/Label"));
		}

		[Fact]
		public void TheBootsBannerShowsOnTheMainPageAndATapOnItGoesWhereItsTypeSays()
		{
			GameMenuManager menu = MenuWorld.Menu();
			GameMenuMainBannerList banner = Assert.Single(menu.primaryPageRoot[0].GetComponentsInChildren<GameMenuMainBannerList>());
			Assert.True(World.RunUntil(() => banner.GetComponent<UITexture>().mainTexture != null));
			Assert.Equal(0, Host.Program.Steps("click", "GameMenuMainBannerList(Clone)", "wait", "2"));
			Assert.NotNull(menu.secondaryRoot.GetComponentInChildren<GameMenuMainMedal>());
		}

		[Fact]
		public void TheItemStockShowsThePlayersItemsAndATapOnTheListClosesIt()
		{
			GameMenuManager menu = MenuWorld.Menu();
			Transform main = menu.primaryPageRoot[0].transform;
			Evac_UIButton button = main.Find("ButtonToItemStock").GetComponent<Evac_UIButton>();
			Assert.Equal(0, Host.Program.Steps("click", "ButtonToItemStock", "wait", "1", "click", "ButtonToItemStock", "wait", "1"));
			Assert.True(main.Find("ItemStock").gameObject.activeSelf);
			Assert.Equal("5", World.Label("ItemStock/Film"));
			Assert.False(button.enabled);

			Assert.Equal(0, Host.Program.Steps("click", "ItemStock", "wait", "1"));
			Assert.False(main.Find("ItemStock").gameObject.activeSelf);
			Assert.True(button.enabled);
		}

		[Fact]
		public void TheMenuStartShowsTheBootsCompletedMedalAndOpensOnlyAfterTheEffect()
		{
			MenuWorld.Entry();
			GameMenuMainPopupWindowMedalInfo info = null;
			Assert.True(World.RunUntil(() => (info = UnityEngine.Object.FindObjectOfType<GameMenuMainPopupWindowMedalInfo>()) != null));
			Assert.Equal("Hit", info.transform.Find("Name").GetComponent<UILabel>().text);
			Assert.False(Singleton<GlobalDataManager>.Instance.enableQuitOperation);
			Assert.True(World.RunUntil(() => Singleton<GlobalDataManager>.Instance.enableQuitOperation));
			Assert.Null(UnityEngine.Object.FindObjectOfType<GameMenuMainPopupWindowMedalInfo>());
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
