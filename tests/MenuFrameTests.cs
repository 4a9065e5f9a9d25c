using GameMenu;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuFrameTests
	{
		/// <summary>The menu as a new player reaches it, then the menu scene again, back from a battle.</summary>
		private static GameMenuManager OpenMenuBackFromABattle()
		{
			GameMenuManager first = MenuWorld.Menu(), menu = null;
			Singleton<GlobalDataManager>.Instance.returnMenuType = RETURN_MENU_TYPE.RESULT_IN_GAME;
			Application.LoadLevel("GameMenu");
			Assert.True(World.RunUntil(() => (menu = Object.FindObjectOfType<GameMenuManager>()) != null && menu != first
				&& Singleton<GlobalDataManager>.Instance.enableQuitOperation));
			return menu;
		}

		[Fact]
		public void TheMenuOpensBackFromABattleOnTheMissionPageAndItsFooterSwitchesThePages()
		{
			GameMenuManager menu = OpenMenuBackFromABattle();
			Assert.Empty(EngineHost.Exceptions);
			Assert.Equal(MENUPRIMARYPAGE.MISSION, menu.nowPrimary);
			Transform footer = menu.footerManager.transform;
			Assert.True(footer.Find("MissionButton/Select").gameObject.activeSelf);

			Assert.Equal(0, Host.Program.Steps("click", "ShopButton", "wait", "1"));
			Assert.Equal(MENUPRIMARYPAGE.SHOP, menu.nowPrimary);
			Assert.True(footer.Find("ShopButton/Select").gameObject.activeSelf);
			Assert.False(footer.Find("MissionButton/Select").gameObject.activeSelf);
			Assert.Equal(-660f, menu.primaryRoot.transform.localPosition.x, 0);
		}

		/// <summary>The character page through the host: a support character's information, its extraordinary stress care and the
		/// server's answer (api/character/exstresscare), which the information shows.</summary>
		[Fact]
		public void TheCharaPageStressCareGoesToTheServerAndTheSupportCharacterShowsItsNewCoefficients()
		{
			MenuWorld.Menu();
			Assert.Equal(0, Host.Program.Steps("click", "CharaButton", "wait", "2", "click", "Icons/Icon_1/Button", "wait", "1"));
			GameMenuCharacterPopWindowSupportCharInfo info = Object.FindObjectOfType<GameMenuCharacterPopWindowSupportCharInfo>();
			Assert.Equal(("85.0", 2001), (info.CrimeCoefTotal.text, info.Data.CharacterId));
			Assert.Equal(0, Host.Program.Steps("click", "ButtonToStressCare", "wait", "1", "click", "ButtonToAccept", "wait", "1", "click", "YES", "wait", "2"));
			Assert.Contains("api/character/exstresscare", World.Asked());
			Assert.Equal(("52.5", "29"), (info.CrimeCoefTotal.text, info.BodyCoefLabel.text));
			Assert.Equal(525, Singleton<CharacterDataManager>.Instance.GetSupportChara(2001).CrimeCoef);
		}

		/// <summary>Therapy from the support character's information through the host, the shop's products loaded by its page: with the new
		/// player's certificate, its diagnosis and the certificate's use (api/item/use); with none left, the shop warning for it, whose shop button
		/// goes through the age check of a player not yet verified (api/user/age/verification) to the certificate's buy check.</summary>
		[Fact]
		public void TherapyUsesTheCertificateAndWithNoneLeftTheShopWarningLeadsThroughTheAgeCheckToItsPurchase()
		{
			MenuWorld.Menu();
			Assert.Equal(0, Host.Program.Steps("click", "ShopButton", "wait", "2", "click", "CharaButton", "wait", "2", "click", "Icons/Icon_1/Button", "wait", "1",
				"click", "ButtonToTherapy", "wait", "1"));
			GameMenuCharacterPopWindowTherapyDiagnosis diagnosis = Object.FindObjectOfType<GameMenuCharacterPopWindowTherapyDiagnosis>();
			Assert.Equal(("85.0", "20.0", "1", "0"), (diagnosis.CrimeCoefBeforeLabel.text, diagnosis.CrimeCoefAfterLabel.text, diagnosis.TherapyMediCertBeforeCount.text,
				diagnosis.TherapyMediCertAfterCount.text));
			Assert.Equal(0, Host.Program.Steps("click", "ButtonToAccept", "wait", "1", "click", "YES", "wait", "2"));
			Assert.Contains("api/item/use", World.Asked());
			Assert.True(diagnosis == null);
			Assert.Equal(0, Singleton<ItemDataManager>.Instance.GetUserItemNum(1002));

			Assert.Equal(0, Host.Program.Steps("click", "ButtonToTherapy", "wait", "1"));
			Assert.Null(Object.FindObjectOfType<GameMenuCharacterPopWindowTherapyDiagnosis>());
			Assert.Equal("セラピー受診命令書のストックがありません。", Object.FindObjectOfType<GameMenuShopPopupWindowWarning>().Message.text);
			Assert.Equal(0, Host.Program.Steps("click", "ButtonToShop", "wait", "1"));
			Assert.NotNull(GameObject.Find("GameMenuShopPopupWindowAgeCheck(Clone)"));
			Assert.Equal(0, Host.Program.Steps("click", "Button_03", "wait", "2"));
			Assert.Contains("api/user/age/verification", World.Asked());
			Assert.Equal(("[b]セラピー受診命令書", "[b]240"), (GameObject.Find("GameMenuShopPopupWindowBuyCheck(Clone)/Name").GetComponent<UILabel>().text,
				GameObject.Find("GameMenuShopPopupWindowBuyCheck(Clone)/Price").GetComponent<UILabel>().text));
			Assert.Empty(EngineHost.Exceptions);
		}

		/// <summary>The medal page's category tabs and a medal's information; a medal with no limit shows none, one with a limit its time left.</summary>
		[Fact]
		public void TheMainPagesMedalButtonOpensTheMedalPageWithTheServersMedalsOfEachCategory()
		{
			{
				GameMenuManager menu = OpenMenuBackFromABattle();
				Assert.Equal(0, Host.Program.Steps("click", "MainButton", "wait", "1", "click", "ButtonToMEDAL"));
				Assert.True(World.RunUntil(() => menu.secondaryRoot.transform.localPosition.x == 0f));
				Assert.NotNull(Object.FindObjectOfType<GameMenuMainPopupWindowMedalInfo>());
				Assert.True(World.RunUntil(() => Object.FindObjectOfType<GameMenuMainPopupWindowMedalInfo>() == null));
				GameMenuMainMedal medals = menu.secondaryRoot.GetComponentInChildren<GameMenuMainMedal>();
				System.Func<string> shown = () => string.Join(",", System.Array.ConvertAll(medals.GetComponentsInChildren<GameMenuMainMedalList>(),
					l => l.data.AchName + l.data.NowCnt + (l.transform.Find("Limit").GetComponent<UILabel>().enabled ? l.transform.Find("Limit").GetComponent<UILabel>().text : "")));
				Assert.Equal(0, Host.Program.Steps("wait", "0.5"));
				Assert.Equal("Win3,Hit5", shown());
				Assert.Equal(0, Host.Program.Steps("click", "ButtonToMission", "wait", "0.5"));
				Assert.Equal("Clear0", shown());
				Assert.Equal(0, Host.Program.Steps("click", "ButtonToEvent", "wait", "0.5"));
				Assert.Equal("Event1あと 3日", shown());

				Assert.Equal(0, Host.Program.Steps("click", "MedalList(Clone)/Info", "wait", "0.5"));
				Transform info = Object.FindObjectOfType<GameMenuMainPopupWindowMedalInfo>().transform;
				Assert.Equal(("Event", "あと 3日", "[b]【報酬】フィルムｘ5"),
					(info.Find("Name").GetComponent<UILabel>().text, info.Find("Limit").GetComponent<UILabel>().text, info.Find("Item").GetComponent<UILabel>().text));
			}
		}
	}
}
