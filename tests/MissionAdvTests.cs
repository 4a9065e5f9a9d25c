using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The scenario scene "ADV" on the way from the mission check to the battle, through the host's steps from a new player's menu.</summary>
	public class MissionAdvTests
	{
		private static string[] Steps(string steps) { return steps.Split(' '); }

		/// <summary>
		/// Read on each use, since the mission data is looked up again after scene changes.
		/// </summary>
		private static MissionCoreManager Core { get { return Singleton<MissionDataManager>.Instance.Core; } }

		private static string Label(string name) { return GameObject.Find("UIRoot/AreaInfo/" + name).GetComponent<UILabel>().text; }

		/// <summary>The mission check's start of the area's mission (the list's item of that index), then the steps in the scene it opens.</summary>
		private static void StartMission(string area, string item)
		{
			MenuWorld.Menu();
			// item is the list entry's path prefix for its MissionTab_btn.
			Assert.Equal(0, Host.Program.Steps(Steps("click MissionButton wait 5 click " + area + " click BGCollider wait 2 click " + item + "/MissionTab_btn wait 1 "
				+ "click Button15_01/Button15")));
			// Waiting for a non-empty area name, not just the scene, since the labels are filled
			// after the load. On failure the message shows the collected exceptions.
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "ADV" && GameObject.Find("UIRoot/AreaInfo/AreaName") != null && Label("AreaName").Length > 0),
				string.Join("\n", EngineHost.Exceptions));
		}

		/// <summary>A mission whose master names a scenario: the scenario before the battle shows the area and the mission, and the player's tap
		/// on it goes on to the battle.</summary>
		[Fact]
		public void AMissionWithAScenarioPlaysItBeforeTheBattle()
		{
			StartMission("AreaTarget_0", "MissionListTab_0(Clone)_1");
			// In this data the scenario's id and the battle's id share the digits 10010102.
			Assert.Equal((MissionCoreManager.InGameState.PreBattleAdv, "10010102"), (Core.InGameStateValue, Core.GetCurrentAdvScriptId()));
			Assert.Equal(("100101", "Kabukicho", "Second", "2"), (Label("AreaId"), Label("AreaName"), Label("MissionName"), Label("StressLevel")));
			Assert.Equal(0, Host.Program.Steps("tap"));
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "TPS"));
			Assert.Equal((MissionCoreManager.InGameState.Battle, 10010102), (Core.InGameStateValue, Core.GetCurrentBattleId()));
			Assert.Empty(EngineHost.Exceptions);
		}

		/// <summary>A mission whose start the server answers with a Karanomori report: the stage's first Karanomori communication comes before
		/// the battle; the result's Karanomori status 3 (the criminal lost) sends the player from the Result on to the stage's lost report, and
		/// its end back to the menu's mission page.</summary>
		[Fact]
		public void AKaranomoriCommunicationPlaysTheStagesCommunicationBeforeTheBattleAndItsLostReportAfterTheResult()
		{
			StartMission("AreaTarget_1", "MissionListTab_0");
			// Karanomori communications run 1001001 before the battle and 1001021 after the
			// Result.
			Assert.Equal((MissionCoreManager.InGameState.KaranomoriAdv1, "1001001"), (Core.InGameStateValue, Core.GetCurrentAdvScriptId()));
			Assert.Equal(("Okubo", "Third"), (Label("AreaName"), Label("MissionName")));
			Assert.Equal(0, Host.Program.Steps("tap"));
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "TPS"));
			Assert.Equal((MissionCoreManager.InGameState.Battle, 10010201), (Core.InGameStateValue, Core.GetCurrentBattleId()));
			// The wait is bounded at 90 s and stops on any exception. Stage info is cleared
			// whatever the outcome.
			try { Assert.True(World.RunUntil(() => Application.loadedLevelName == "Result" || EngineHost.Exceptions.Count > 0, 90f)); }
			finally { BCR_TPS_Database.ClearStageInfo(); }
			Assert.Equal(0, Host.Program.Steps(Steps("wait 3 tap wait 3 tap wait 3 tap wait 3 tap wait 3 tap wait 3 tap wait 5")));
			// Back in ADV, it waits for a filled mission name before reading the state.
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "ADV" && GameObject.Find("UIRoot/AreaInfo/MissionName") != null && Label("MissionName").Length > 0), string.Join("\n", EngineHost.Exceptions));
			Assert.Equal((MissionCoreManager.InGameState.KaranomoriAdv2, "1001021"), (Core.InGameStateValue, Core.GetCurrentAdvScriptId()));
			Assert.Equal(0, Host.Program.Steps("tap"));
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "GameMenu" && Singleton<GlobalDataManager>.Instance.enableQuitOperation));
			// The mission ends and the menu opens on its mission page.
			Assert.Equal((MissionCoreManager.InGameState.End, MENUPRIMARYPAGE.MISSION), (Core.InGameStateValue, Singleton<GameMenuManager>.Instance.nowPrimary));
			Assert.Empty(EngineHost.Exceptions);
		}

		/// <summary>The first mission started at the end of the first run's menu tutorial, then the game restarted: the menu's start takes the
		/// player back to that mission's battle (it has no scenario), not to the scenario scene.</summary>
		[Fact]
		public void ARestartDuringTheFirstMissionGoesBackToItsBattle()
		{
			MissionFlow.Start();
			// The first menu tutorial is marked done, as the mission start at the tutorial's end
			// does.
			Singleton<TutorialDataManager>.Instance.AddTutorialFlag(TutorialType.FIRST_MENU);
			// A restart rather than a new install: Fresh(false).
			World.Fresh(false);
			Assert.Equal(0, Host.Program.Main(Steps("InitialScene wait 1 click Attention wait 1 click GameStart")));
			// It waits only until both the title and the menu are left, so the next line catches
			// an ADV load as a failure.
			Assert.True(World.RunUntil(() => Application.loadedLevelName != "PortalTitle" && Application.loadedLevelName != "GameMenu"));
			Assert.Equal("TPS", Application.loadedLevelName);
			Assert.Equal((MissionCoreManager.InGameState.Battle, 10010101), (Core.InGameStateValue, Core.GetCurrentBattleId()));
		}
	}
}
