using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The web view dialogs and the portal menu, as the player opens them through the host's steps.</summary>
	public class MenuWebViewTests
	{
		/// <summary>
		/// Steps split on single spaces, so no step argument can contain a space.
		/// </summary>
		private static string[] Steps(string steps) { return steps.Split(' '); }

		/// <summary>
		/// Null once the web view's dialog is closed.
		/// </summary>
		private static WebViewObject View() { return Object.FindObjectOfType<WebViewObject>(); }

		[Fact]
		public void TheAccountPagesTermsButtonShowsThePrivacyPolicyInTheWebViewDialog()
		{
			World.Fresh(true);
			Assert.Equal(0, Host.Program.Main(Steps("InitialScene wait 1 click Attention wait 1 click GameStart wait 3 click ToCreate wait 1 click Kiyaku wait 1")));
			Assert.Equal(GlobalDataManager.SERVER_DOMAIN + "psychopass_portal/privacypolicy.php", View().Url);
			Assert.True(View().Visibility);
		}

		[Fact]
		public void TheMainPagesInfoButtonShowsTheNewsUntilItsDialogIsClosed()
		{
			MenuWorld.Menu();
			Assert.Equal(0, Host.Program.Steps(Steps("click ButtonToINFO wait 1")));
			Assert.Equal(GlobalDataManager.GAME_SERVER_PATH + "resource/infoList", View().Url);
			Assert.Equal(0, Host.Program.Steps(Steps("click DialogButton(Clone) wait 1")));
			Assert.Null(View());
		}

		/// <summary>An existing player's account taken over on a new install: the server's boot has the first run's tutorial done, so the
		/// menu starts on the main page with the news and no tutorial, and sends the merged tutorial step back.</summary>
		[Fact]
		public void AReturningPlayersMenuStartsWithTheNewsAndNoTutorial()
		{
			World.Fresh(true);
			// An existing account is taken over by its id and password instead of a new one being
			// created.
			Assert.Equal(0, Host.Program.Main(Steps("InitialScene wait 1 click Attention wait 1 click GameStart wait 3 click ToConvert wait 1 "
				+ "type Id AKN745848587 type Pass migrate-745848587 click Convert")));
			// The menu scene and its news view must both be present.
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "GameMenu" && View() != null));
			Assert.Equal(GlobalDataManager.GAME_SERVER_PATH + "resource/infoList", View().Url);
			// The screen collider is off and no tutorial runs.
			Assert.False(ScreenColliderManager.IsActive());
			Assert.False(Singleton<TutorialDataManager>.Instance.IsNeedTutorial(TutorialType.FIRST_MENU));
			// The merged tutorial step is sent back to the server.
			Assert.Contains("api/tutorial/set", World.Asked());
			Assert.Empty(EngineHost.Exceptions);
		}

		/// <summary>Main page → PORTAL → a page button loads its page in the web view → the page's message takes the player back to the game.</summary>
		[Fact]
		public void ThePortalMenusPageButtonsLoadTheirPagesAndThePagesMessageGoesBackToTheGame()
		{
			MenuWorld.Menu();
			Assert.Equal(0, Host.Program.Steps(Steps("click ButtonToPORTAL wait 3 click News wait 1")));
			Assert.Equal("PortalMenu", Application.loadedLevelName);
			Assert.Equal(GlobalDataManager.SERVER_PATH + "news.php", View().Url);
			// send calls CallFromJS on the WebViewObject with jump_to_game, in place of the page's
			// own message.
			Assert.Equal(0, Host.Program.Steps(Steps("send WebViewObject CallFromJS jump_to_game wait 2")));
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "GameMenu" && Singleton<GlobalDataManager>.Instance.enableQuitOperation));
			Assert.Empty(EngineHost.Exceptions);
		}

		/// <summary>The first mission's result takes the player back to the menu's mission page with no user boot; later, the portal's way back
		/// to the game starts the menu as any start does: the user boot, then the main page.</summary>
		[Fact]
		public void AfterAMissionThePortalsWayBackToTheGameStartsTheMenuWithItsBoot()
		{
			MissionFlow.Start();
			try { Assert.True(World.RunUntil(() => Application.loadedLevelName == "Result" || EngineHost.Exceptions.Count > 0, 90f)); }
			finally { BCR_TPS_Database.ClearStageInfo(); }
			Assert.Equal(0, Host.Program.Steps(Steps("wait 5 tap wait 3 tap wait 3 tap wait 3 tap wait 3 tap wait 3 tap wait 3 click ButtonToClose wait 8")));
			// The Result returns to the mission page, not the main page.
			Assert.Equal(MENUPRIMARYPAGE.MISSION, Singleton<GameMenuManager>.Instance.nowPrimary);
			// The request count is taken here so that the boot check below sees only later
			// requests.
			int asked = World.Asked().Length;
			Assert.Equal(0, Host.Program.Steps(Steps("click MainButton wait 2 click ButtonToPORTAL wait 3 send WebViewObject CallFromJS jump_to_game")));
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "GameMenu" && Singleton<GlobalDataManager>.Instance.enableQuitOperation));
			Assert.Contains("api/user/boot", World.Asked().Skip(asked));
			Assert.Equal(MENUPRIMARYPAGE.MAIN, Singleton<GameMenuManager>.Instance.nowPrimary);
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
