using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MissionResultFlowTests
	{

		private static string[] Labels(string under)
		{
			// Label names repeat across the screen, so labels are taken by the name of their
			// parent or grandparent.
			return Object.FindObjectsOfType<UILabel>().Where(l => l.transform.parent.name == under || l.transform.parent.parent.name == under)
				.Select(l => l.name + ":" + l.text).ToArray();
		}

		/// <summary>Kabukicho's first mission won by the player's steps: its enemy comes on (the HUD counts it), the click on it locks on and
		/// scans it, which shows its crime coefficient (from the area stress) and unlocks the paralyzer, whose click shoots it down; the clear demo
		/// sends a clear (status 1) to api/ingame/result. The Result scene shows the answer: its first clear's area stress and reward list, the
		/// tutorial's taps, the counts, the items it gives in one popup, then the fade back to the menu's mission page, where the drone it gave
		/// opens the patrol drone popup.</summary>
		[Fact]
		public void TheFirstMissionWonByLockOnScanAndParalyzerIsSentAsAClearAndItsResultGoesBackToTheMenuWithTheDrone()
		{
			BCR_TPS_Manager manager = MissionFlow.ToPlay();
			UILabel count = GameObject.Find("UiBattle_Upper").transform.Find("StageProcessMap/StageProcessMapFont/Count").GetComponent<UILabel>();
			// One enemy counted on the HUD, and the player's body, intelligence and mental
			// coefficients 30, 40 and 50.
			Assert.Equal(("1/1", "30", "40", "50"), (count.text, World.Label("UiBattle_Player/BodyCoefficientCount_lbl"),
				World.Label("UiBattle_Player/IntelligenceCoefficientCount_lbl"), World.Label("UiBattle_Player/MentalCoefficientCount_lbl")));
			BCR_TPS_Enemy enemy = GameObject.Find(MissionFlow.Enemy).GetComponent<BCR_TPS_Enemy>();
			Assert.Equal(0, Host.Program.Steps("click", MissionFlow.Enemy, "wait", "1"));
			Assert.Same(enemy, manager.GetPlayer().getLockOnTarget());
			Assert.True(enemy.isStartScan() && !enemy.isScaned());
			// The paralyzer button does not exist until the scan is done.
			Assert.Null(GameObject.Find(MissionFlow.Paralyzer));
			Assert.Equal(0, Host.Program.Steps("wait", "6"));
			Assert.True(enemy.isScaned());
			Assert.True(World.RunUntil(() => World.Label("UiBattle_ShotMode/Analyze/CrimeCoefficientCountMain_lbl") == "132.0", 5f));   // Kabukicho's stress 2
			Assert.Equal(0, Host.Program.Steps("click", MissionFlow.Paralyzer, "wait", "1"));
			Assert.True(manager.IsAllEnemyDead());
			Assert.Equal("0/1", count.text);
			// The stage info is cleared in finally, so a failed wait leaves no stage to the next
			// test.
			try { Assert.True(World.RunUntil(() => Application.loadedLevelName == "Result" || EngineHost.Exceptions.Count > 0, 60f)); }
			finally { BCR_TPS_Database.ClearStageInfo(); }
			Assert.Equal(1, MissionFlow.SentStatus("api/ingame/result"));
			// After the mission list only the start and result calls are made, with no gameover.
			Assert.Equal(new[] { "api/mission/list", "api/ingame/start", "api/ingame/result" }, World.Asked().Where(p => p.StartsWith("api/")).SkipWhile(p => p != "api/mission/list"));

			Assert.Equal(0, Host.Program.Steps("wait", "5", "tap", "wait", "3", "tap", "wait", "3"));
			Assert.Equal(("Kabukicho", "First", "Akane"), (World.Label("UiResult_Main/Title/AreaName"), World.Label("UiResult_Main/Title/MissionName"),
				World.Label("UiResult_Main/Player/CharacterNameFont/PlayerName")));
			// Kabukicho's stress goes from 2 to 1.0, shown as -1.0.
			Assert.Equal(new[] { "Value:1.0", "AreaName:Kabukicho", "RiseValue:-1.0" }, Labels("AreaName01"));
			Assert.Equal(new[] { "Fail:0/2", "Normal:0/2", "Best:0/1" }, Labels("MainObject"));
			Assert.Equal(0, Host.Program.Steps("tap", "wait", "3", "tap", "wait", "3", "tap", "wait", "3", "tap", "wait", "3"));
			// Both items come in one popup: film 5 → 7 and patrol drone 0 → 1.
			Assert.Equal(new[] { "Name:[b]フィルム", "Before:[b]5", "After:[b]7", "Name:[b]巡査ドローン", "Before:[b]0", "After:[b]1" }, Labels("ItemGetParts(Clone)"));
			Assert.Equal("2.5", World.Label("ResultvalueParts11/AreaStressAverageValueFont/Num"));

			Assert.Equal(0, Host.Program.Steps("click", "ButtonToClose", "wait", "8"));
			Assert.Equal("GameMenu", Application.loadedLevelName);
			Assert.Equal(MENUPRIMARYPAGE.MISSION, Singleton<GameMenuManager>.Instance.nowPrimary);
			Assert.False(Singleton<TutorialDataManager>.Instance.IsNeedTutorial(TutorialType.FIRST_RESULT));
			// Back on the menu, only the mission list is asked for again.
			Assert.Equal(new[] { "api/mission/list" }, World.Asked().Where(p => p.StartsWith("api/")).SkipWhile(p => p != "api/ingame/result").Skip(1));
			Assert.Equal(0, Host.Program.Steps("click", "AreaTarget_0", "click", "BGCollider", "wait", "2", "click", "MissionListTab_0/MissionTab_btn", "wait", "1",
				"click", "Button15_02/Button15", "wait", "1"));
			// Using the drone lowers Kabukicho from stress 2 to 1, and the stock goes from 1 to 0.
			Assert.Equal(new[] { "AreaStressLevel:2", "AreaStressLevel:1", "DownNumber:-1", "Number:1", "Number:0", "DownNumbe:-1", "PopUpContents:Kabukicho\nに『巡査ドローン隊』を投入します。" },
				Object.FindObjectOfType<UIMissionPUPatrolDrone>().GetComponentsInChildren<UILabel>().Select(l => l.name + ":" + l.text));
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
