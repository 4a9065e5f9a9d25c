using System.Linq;
using GameMenu;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MissionPageTests
	{
		[Fact]
		public void TheMissionButtonOpensTheMissionPageWhoseAreaMapShowsTheStageAndAreasOfTheMissionListFromTheServer()
		{
			{
				GameMenuManager menu = MenuWorld.Menu();
				MissionFlow.Click("MissionButton");
				GameMenuMissionPageManager mission = menu.primaryPageRoot[2].GetComponent<GameMenuMissionPageManager>();
				Assert.True(World.RunUntil(() => mission.StageData != null), string.Join("\n", EngineHost.Exceptions));
				EngineHost.Run(0.5f, 1f / 30f);
				Assert.Equal(MENUPRIMARYPAGE.MISSION, menu.nowPrimary);
				Assert.Contains("api/mission/list", World.Asked());
				Assert.Equal(1001, mission.StageId);
				Assert.Equal("Shinjuku", mission.StageData.StageName);
				Transform map = mission.UIMissionAreaMap.transform;
				Assert.Equal("40", MissionScene.Text(map, "AreaMap/ResearchRate/Number_lbl"));
				Assert.Equal(new[] { 10010101, 10010102 }, mission.StageData.GetAreaData(100101).GetSortedMissionList().Select(m => m.MissionId));
				Transform panel = GameObject.Find("UIMissionAreaMap/UISituationPanel").transform;
				string areas = string.Join(",", Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i)).Where(t => t.gameObject.activeInHierarchy)
					.Select(t => MissionScene.Text(t, "UINomalArea/AreaName") + ":" + MissionScene.Text(t, "UINomalArea/StressNumber") + "@" + t.localPosition.x));
				Assert.Equal("Kabukicho:30@-100,Okubo:80@120", areas);
				UISprite bg = GameObject.Find("UIMissionAreaMapBG/AreaMapBG").GetComponent<UISprite>();
				Assert.Equal("area_bg_image_1001", bg.spriteName);
				Assert.NotNull(bg.atlas);
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void AFailedBackgroundDownloadStillShowsTheAreaMapWithoutItsBackground()
		{
			GameMenuManager menu = MenuWorld.Menu();
			World.Server.Answer("resource/assetbundle/p/" + AudioDownloadTests.Hex("area_bg_atlas_1001"), 404);
			menu.footerManager.PushButton("MissionButton");
			GameMenuMissionPageManager mission = menu.primaryPageRoot[2].GetComponent<GameMenuMissionPageManager>();
			Assert.True(World.RunUntil(() => mission.StageData != null || EngineHost.Exceptions.Count > 0));
			Assert.Empty(EngineHost.Exceptions);
			UISprite bg = GameObject.Find("UIMissionAreaMapBG/AreaMapBG").GetComponent<UISprite>();
			Assert.Null(bg.atlas);
			World.Server.Answer("resource/assetbundle/p/" + AudioDownloadTests.Hex("area_bg_atlas_1001"), (string)null);
			menu.footerManager.PushButton("MainButton");
			EngineHost.Run(1f, 1f / 30f);
			menu.footerManager.PushButton("MissionButton");
			Assert.True(World.RunUntil(() => bg.atlas != null || EngineHost.Exceptions.Count > 0));
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
