using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuPortalTests
	{
		/// <summary>Opens the initial scene on a new install, which loads the portal title; taps through its attention screen.</summary>
		private static PortalTitleManager PortalTitle()
		{
			World.Fresh(true);
			Host.Scenes.Launch("InitialScene");
			EngineHost.Run(0.2f, 1f / 30f);
			// Read at 0.2 s, while the initial scene still shows its loading label and before the
			// portal title loads.
			Assert.StartsWith("NOW LOADING", GameObject.Find("InitialScene/Loading").GetComponent<UILabel>().text);
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "PortalTitle"));
			PortalTitleManager title = null;
			Assert.True(World.RunUntil(() => (title = UnityEngine.Object.FindObjectOfType<PortalTitleManager>()) != null && title.AttentionRoot.activeSelf));
			title.PushAttention();
			Assert.True(World.RunUntil(() => title.TitleRoot.activeSelf));
			return title;
		}

		/// <summary>The portal program as a new player runs it through the host: game start (api/check.php), a new account
		/// (api/initialize.php), then the menu's main page shows the player by the name and sex that the account was made with and the
		/// support character of the user boot's answer, and the first run's tutorial starts.</summary>
		[Fact]
		public void ANewPlayersGameStartCreatesTheAccountAndTheMenuShowsThePlayerAndTheSupportCharacter()
		{
			GameMenuManager menu = MenuWorld.Menu("Shinya", "Male");
			// Only api/ paths are kept, in request order, and they must be exactly these three.
			Assert.Equal(new[] { "api/check.php", "api/initialize.php", "api/user/boot" }, System.Array.FindAll(World.Asked(), p => p.StartsWith("api/")));
			Transform main = menu.primaryPageRoot[0].transform;
			// Gender 1 follows from the "Male" button passed to Menu.
			Assert.Equal(("ID-CTRL:745-848-587", "[b]Shinya", "[i]征陸 智己", 1), (main.Find("UserId").GetComponent<UILabel>().text,
				main.Find("UserName").GetComponent<UILabel>().text, main.Find("SupportName").GetComponent<UILabel>().text, PlayerDataManager.Instance.Player.Gender));
			Assert.True(GameMenuTutorialManager.IsActive && Singleton<GameMenuTutorialManager>.Instance.tutorialObj.activeSelf);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void AFailedCheckOffersRetryAndAFreshInstallIsThenShownTheAccountScreen()
		{
			PortalTitleManager title = PortalTitle();
			// The check answers 5001, and the error dialog's message starts with that code.
			World.Server.Answer("api/check.php", "{\"status_detail_code\":5001}");
			title.PushGameStart();
			DialogManager dialog = null;
			Assert.True(World.RunUntil(() => (dialog = title.errorDialogAnchor.GetComponentInChildren<DialogManager>()) != null));
			Assert.StartsWith("5001 : ", dialog.mainMessage.text);
			// The override is dropped before the retry, so the retried check gets the server's
			// normal answer.
			World.Server.Answer("api/check.php", null);
			EngineHost.Run(1f, 1f / 30f);
			// The first input handler of the error dialog triggers the retry.
			UICamera.Notify(dialog.GetComponentsInChildren<DialogInputHandler>()[0].gameObject, "OnClick", null);
			Assert.True(World.RunUntil(() => title.AccountRoot.activeSelf));
			// The account screen replaces the title within the same PortalTitle scene.
			Assert.False(title.TitleRoot.activeSelf);
			Assert.Equal("PortalTitle", Application.loadedLevelName);
		}

		[Fact]
		public void AScannedQrCodeOpensTheDialogForTheGamesPagesForOtherSitesAndForAnythingElse()
		{
			MenuWorld.Systems();
			PortalMenuManager portal = new GameObject("PortalMenu").AddComponent<PortalMenuManager>();
			// Both anchors share one object, so either kind of dialog lands under it.
			portal.normalDialogAnchor = portal.errorDialogAnchor = new GameObject("Dialogs");
			QrCodeHandler scanner = portal.gameObject.AddComponent<QrCodeHandler>();
			EngineHost.Step(1f / 30f);
			// One code under the game's server path, one for another site and one that is not a
			// URL. The messages follow in the same order.
			string[] codes = { GlobalDataManager.SERVER_PATH + "info", "https://other.example/", "ABC" };
			string[] messages = { "QRコード読み込み成功", "QRコード読み込み成功\n外部ブラウザを開きます", "QRコード読み込みに失敗しました" };
			for (int i = 0; i < codes.Length; i++)
			{
				EasyCodeScanner.testCode = codes[i];
				scanner.LaunchScanner(true, string.Empty, 0, false);
				Transform dialogs = portal.normalDialogAnchor.transform;
				// Each scan adds a dialog, so the newest is the anchor's last child.
				Assert.Equal(messages[i], dialogs.GetChild(dialogs.childCount - 1).GetComponent<DialogManager>().mainMessage.text);
			}
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
