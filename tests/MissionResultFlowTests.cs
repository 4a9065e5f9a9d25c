using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MissionResultFlowTests
	{
		private static string[] Labels(string under)
		{
			return Object.FindObjectsOfType<UILabel>().Where(l => l.transform.parent.name == under || l.transform.parent.parent.name == under)
				.Select(l => l.name + ":" + l.text).ToArray();
		}

		/// <summary>The first mission's result through the host's steps: its first clear's area stress and reward list, the tutorial's taps,
		/// the counts, the items it gives in one popup, then the fade back to the menu's mission page, where the drone it gave opens the patrol
		/// drone popup.</summary>
		[Fact]
		public void TheFirstClearShowsTheAreaStressAndRewardListThenTheGivenItemsAndTheMenuOpensOnTheMissionPageWithTheDrone()
		{
			MissionFlow.Start();
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "Result" || EngineHost.Exceptions.Count > 0, 60f));
			Assert.Equal(0, Host.Program.Steps("wait", "5", "tap", "wait", "3", "tap", "wait", "3"));
			Assert.Equal(new[] { "Value:1.0", "AreaName:Kabukicho", "RiseValue:-1.0" }, Labels("AreaName01"));
			Assert.Equal(new[] { "Fail:0/2", "Normal:0/2", "Best:0/1" }, Labels("MainObject"));
			Assert.Equal(0, Host.Program.Steps("tap", "wait", "3", "tap", "wait", "3", "tap", "wait", "3", "tap", "wait", "3"));
			Assert.Equal(new[] { "Name:[b]フィルム", "Before:[b]5", "After:[b]7", "Name:[b]巡査ドローン", "Before:[b]0", "After:[b]1" }, Labels("ItemGetParts(Clone)"));
			Assert.Equal("2.5", GameObject.Find("ResultvalueParts11/AreaStressAverageValueFont/Num").GetComponent<UILabel>().text);

			Assert.Equal(0, Host.Program.Steps("click", "ButtonToClose", "wait", "8"));
			Assert.Equal("GameMenu", Application.loadedLevelName);
			Assert.Equal(MENUPRIMARYPAGE.MISSION, Singleton<GameMenuManager>.Instance.nowPrimary);
			Assert.False(Singleton<TutorialDataManager>.Instance.IsNeedTutorial(TutorialType.FIRST_RESULT));
			Assert.Equal(new[] { "api/mission/list" }, World.Asked().Where(p => p.StartsWith("api/")).SkipWhile(p => p != "api/ingame/result").Skip(1));
			Assert.Equal(0, Host.Program.Steps("click", "AreaTarget_0", "click", "BGCollider", "wait", "2", "click", "MissionListTab_0/MissionTab_btn", "wait", "1",
				"click", "Button15_02/Button15", "wait", "1"));
			Assert.Equal(new[] { "AreaStressLevel:2", "AreaStressLevel:1", "DownNumber:-1", "Number:1", "Number:0", "DownNumbe:-1", "PopUpContents:Kabukicho\nに『巡査ドローン隊』を投入します。" },
				Object.FindObjectOfType<UIMissionPUPatrolDrone>().GetComponentsInChildren<UILabel>().Select(l => l.name + ":" + l.text));
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
