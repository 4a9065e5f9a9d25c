using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using BlowFishCS;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The mission flow as the player runs it through the host's steps, from the menu's main page.</summary>
	public static class MissionFlow
	{
		/// <summary>The host's "click" on the object (by name or path), once it is there.</summary>
		public static void Click(string path)
		{
			// Scenes build over several frames, so the object is awaited first. The message names
			// the loaded level to make a failure readable.
			Assert.True(World.RunUntil(() => GameObject.Find(path) != null), "no " + path + " in " + Application.loadedLevelName);
			EngineHost.Run(0.3f);
			Host.Program.Steps("click", path);
		}

		/// <summary>The new player's menu (MenuWorld.Menu), the footer to the mission page, the area map's first area target, its first
		/// mission, and the check popup's start: the battle scene "TPS" opens; returns the mission page.</summary>
		public static GameMenuMissionPageManager Start()
		{
			// no battle stage of an earlier launch runs on into this one (nor a network task: MenuWorld.Menu)
			BCR_TPS_Database.ClearStageInfo();
			GameMenuManager menu = MenuWorld.Menu();
			// The page is taken before the click so the wait below can watch its stage data.
			GameMenuMissionPageManager page = menu.primaryPageRoot[(int)MENUPRIMARYPAGE.MISSION].GetComponent<GameMenuMissionPageManager>();
			Click("MissionButton");
			Assert.True(World.RunUntil(() => page.StageData != null), string.Join("\n", EngineHost.Exceptions));
			Click("AreaTarget_0");
			Click("UIMissionAreaMap/BGCollider");
			Click("MissionListTab_0/MissionTab_btn");
			Click("Button15_01/Button15");
			// Each wait also ends on the first exception, so a failure reports it instead of
			// waiting out the time.
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "TPS" || EngineHost.Exceptions.Count > 0), string.Join("\n", EngineHost.Exceptions));
			return page;
		}

		/// <summary>The mission flow (Start) up to the battle manager's Ready, its stage and models from the game's download server.</summary>
		public static void ToReady()
		{
			Start();
			Assert.True(World.RunUntil(() => BCR_TPS_Manager.Instance != null && BCR_TPS_Manager.Instance.IsReady() || EngineHost.Exceptions.Count > 0));
			Assert.Empty(EngineHost.Exceptions);
		}

		/// <summary>ToReady, then the start delay until the manager is Playable with the HUD started and the stage's script has entered its
		/// enemy, who has reached its post (where the player's camera sees it).</summary>
		public static BCR_TPS_Manager ToPlay()
		{
			ToReady();
			BCR_TPS_UI ui = Object.FindObjectOfType<BCR_TPS_System>().GetUI();
			// The manager's state and the UI's start flag are read by field name. Both must hold
			// before the enemy is awaited.
			Assert.True(World.RunUntil(() => Inspector.Get<object>(BCR_TPS_Manager.Instance, "m_state").ToString() == "Playable" && Inspector.Get<bool>(ui, "m_IsFinishStart")
				|| EngineHost.Exceptions.Count > 0, 10f));
			// Being present is not enough: the enemy must be attackable.
			Assert.True(World.RunUntil(() => GameObject.Find(Enemy) != null && GameObject.Find(Enemy).GetComponent<BCR_TPS_Enemy>().IsAttackable() || EngineHost.Exceptions.Count > 0, 10f));
			Assert.Empty(EngineHost.Exceptions);
			return BCR_TPS_Manager.Instance;
		}

		/// <summary>The stage's enemy (the model BD_ENEMY_E1 that its post enters) and the HUD's paralyzer button.</summary>
		public const string Enemy = "BD_ENEMY_E1(Clone)", Paralyzer = "UiBattle_Player/DominatorButton/Paralyzerr_btn";

		/// <summary>The status of the last result the battle sent to the game server at that path, as the server decrypts it.</summary>
		public static int SentStatus(string path)
		{
			// The body is "c=" followed by the URL-encoded cipher text. Only the last request to
			// the path counts.
			string c = WebUtility.UrlDecode(World.Server.Requests.Last(r => r.Path == path).Body.Substring("c=".Length));
			// The body is CBC-decrypted, then Base64-decoded into the JSON that was sent.
			string sent = JSONThread.Decode64String(new BlowFish("BLOWFISH_KEY_PLACEHOLDER").Decrypt_CBC(c));
			// The status must be written as a bare integer for the pattern to find it.
			return int.Parse(Regex.Match(sent, "\"status\":(\\d+)").Groups[1].Value);
		}
	}

	/// <summary>The mission's battle lost and retired through the host's steps, from the menu's mission page to the Result scene (won: MissionResultFlowTests).</summary>
	public class MissionFlowTests
	{

		private static void ToResult()
		{
			// The stage info is cleared in finally, so a failed wait leaves no stage to the next
			// test.
			try { Assert.True(World.RunUntil(() => Application.loadedLevelName == "Result" || EngineHost.Exceptions.Count > 0, 90f)); }
			finally { BCR_TPS_Database.ClearStageInfo(); }
			// One more second in the Result scene, so its startup exceptions are caught below.
			EngineHost.Run(1f);
			Assert.Empty(EngineHost.Exceptions);
		}

		/// <summary>The player does nothing: the enemy's attacks bring the life gauge down to 0, the game-over demo sends the loss (status 2)
		/// to api/ingame/result, and the Result scene follows.</summary>
		[Fact]
		public void ThePlayerWhoDoesNothingIsShotDownAndTheLossIsSentBeforeTheResultScene()
		{
			BCR_TPS_Player player = MissionFlow.ToPlay().GetPlayer();
			UISprite gauge = GameObject.Find("UiBattle_Player/LifeGauge/LifeGauge").GetComponent<UISprite>();
			Assert.True(World.RunUntil(() => player.GetLife() < 100, 30f));
			// The gauge fills by life / 100. For example, life 80 gives 0.8.
			Assert.Equal(player.GetLife() / 100f, gauge.fillAmount, 3);
			Assert.True(World.RunUntil(() => player.GetLife() == 0, 60f));
			Assert.Equal(0f, gauge.fillAmount);
			ToResult();
			Assert.Equal(2, MissionFlow.SentStatus("api/ingame/result"));
		}

		/// <summary>The pause button opens the battle's menu, its retire button the retire window, whose yes retires: the retire (status 4) goes
		/// to api/ingame/gameover and the Result scene shows its answer (the stage's average area stress as it was).</summary>
		[Fact]
		public void PauseThenRetireByClicksSendsTheRetireAndEndsInTheResultScene()
		{
			MissionFlow.ToPlay();
			// Steps returns 0 when every step ran.
			Assert.Equal(0, Host.Program.Steps("click", "Standard_btn_04", "wait", "1", "click", "MainObject01/Button02A_btn", "wait", "1",
				"click", "MainObject01Re/MainObject/Button02A_btn"));
			Assert.True(BCR_TPS_Manager.Instance.IsRetire());
			ToResult();
			Assert.Equal(4, MissionFlow.SentStatus("api/ingame/gameover"));
			Assert.Equal("First", World.Label("UiResult_Main/Title/MissionName"));
			Assert.Equal(0, Host.Program.Steps("wait", "5"));
			Assert.Equal(("3.0", "+0.0"), (World.Label("AreaStressAverageValueFont/Num"), World.Label("AreaStressAverageValueFont/RiseValue")));   // the 0-9 scale
		}
	}
}
