/*
 * Tests of the menu's mission page, driven through the host's click and wait steps from a new
 * player's menu. They cover the area map built from the server's mission list, the stage map and
 * mission select returning to it, and the popups for area stress, order conditions and characters
 * over the limit. They also cover the drone button with no drone and an area background whose
 * download fails. The tests read the page through primaryPageRoot entry 2 or by finding named
 * objects, compare labels and sprite names with the server's answers, and each ends by checking
 * that the engine host recorded no exceptions.
 */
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
				// The failure message lists any engine exceptions, so a crash while reading the
				// list shows up instead of a bare timeout.
				Assert.True(World.RunUntil(() => mission.StageData != null), string.Join("\n", EngineHost.Exceptions));
				// Half a second at 30 fps lets the page's opening finish, so nowPrimary and the
				// labels hold their final values.
				EngineHost.Run(0.5f, 1f / 30f);
				Assert.Equal(MENUPRIMARYPAGE.MISSION, menu.nowPrimary);
				Assert.Contains("api/mission/list", World.Asked());
				Assert.Equal(1001, mission.StageId);
				Assert.Equal("Shinjuku", mission.StageData.StageName);
				Transform map = mission.UIMissionAreaMap.transform;
				Assert.Equal("40", MissionScene.Text(map, "AreaMap/ResearchRate/Number_lbl"));
				Assert.Equal(new[] { 10010101, 10010102 }, mission.StageData.GetAreaData(100101).GetSortedMissionList().Select(m => m.MissionId));
				Transform panel = GameObject.Find("UIMissionAreaMap/UISituationPanel").transform;
				// Only active children of the situation panel are read, so unused area slots are
				// skipped; each shows name:stress@x, here Kabukicho at stress 2 on the left (x
				// -100) and Okubo at stress 4 on the right (x 120).
				string areas = string.Join(",", Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i)).Where(t => t.gameObject.activeInHierarchy)
					.Select(t => MissionScene.Text(t, "UINomalArea/AreaName") + ":" + MissionScene.Text(t, "UINomalArea/StressNumber") + "@" + t.localPosition.x));
				Assert.Equal("Kabukicho:2@-100,Okubo:4@120", areas);
				UISprite bg = GameObject.Find("UIMissionAreaMapBG/AreaMapBG").GetComponent<UISprite>();
				// The sprite name is built from stage id 1001; a non-null atlas shows that its
				// bundle arrived, which the failed-download test below checks the other way.
				Assert.Equal("area_bg_image_1001", bg.spriteName);
				Assert.NotNull(bg.atlas);
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		/// <summary>
		/// GetComponentsInChildren leaves out inactive labels by default, so only shown labels are
		/// listed, as name:text in hierarchy order.
		/// </summary>
		private static string[] Labels(Component popup) { return popup.GetComponentsInChildren<UILabel>().Select(l => l.name + ":" + l.text).ToArray(); }

		/// <summary>The stage map (its atlas bundle, the stage's target and info) back to the area map by its stage target and by BACK; the
		/// mission select back to the area map, whose background atlas from the bundle is kept by its name.</summary>
		[Fact]
		public void TheStageMapAndTheMissionSelectGoBackToTheAreaMap()
		{
			GameMenuManager menu = MenuWorld.Menu();
			GameMenuMissionPageManager mission = menu.primaryPageRoot[2].GetComponent<GameMenuMissionPageManager>();
			Assert.Equal(0, Host.Program.Steps("click", "MissionButton", "wait", "5", "click", "StageMap_btn", "wait", "3"));
			// The stage map's atlas bundle is requested under the hex form of its name.
			Assert.Contains("resource/assetbundle/p/" + AudioDownloadTests.Hex("stage_bg_atlas"), World.Asked());
			Transform info = GameObject.Find("UIMissionStageInfo_0").transform;
			// Area03 is empty because this stage has only the two areas seen on the area map.
			Assert.Equal(("Shinjuku", "3.0", "Kabukicho", "Okubo", ""), (MissionScene.Text(info, "Info/StageName"), MissionScene.Text(info, "AreaStressAverage/Number"),
				MissionScene.Text(info, "Info/Area01"), MissionScene.Text(info, "Info/Area02"), MissionScene.Text(info, "Info/Area03")));
			Assert.Equal("stage_bg_image_1001", GameObject.Find("UIMissionStageMapBG_0").GetComponent<UISprite>().spriteName);
			// Both ways back close the stage map, first by its stage target and the right frame
			// and then by BACK; each way is checked by the map's clone being gone.
			Assert.Equal(0, Host.Program.Steps("click", "UIMissionStageTarget_0", "click", "Frame08BGRight", "wait", "3"));
			Assert.Null(GameObject.Find("UIMissionStageMap(Clone)"));
			Assert.Equal(0, Host.Program.Steps("click", "StageMap_btn", "wait", "3", "click", "BACK_btn", "wait", "3"));
			Assert.Null(GameObject.Find("UIMissionStageMap(Clone)"));
			Assert.Equal(0, Host.Program.Steps("click", "AreaTarget_0", "click", "BGCollider", "wait", "2", "click", "BACK_btn", "wait", "3"));
			Assert.Null(GameObject.Find("UIMissionSelect(Clone)"));
			// Leaving the mission select by BACK keeps the page on the same stage.
			Assert.Equal(1001, mission.StageId);
			Assert.Empty(EngineHost.Exceptions);
		}

		/// <summary>The area map's stress information, a mission's order check, and a mission whose support character is over the crime
		/// coefficient limit; each popup closes by its background.</summary>
		[Fact]
		public void TheMissionPagePopupsShowTheAreaStressTheOrdersAndTheCharactersOverTheLimit()
		{
			MenuWorld.Menu();
			Assert.Equal(0, Host.Program.Steps("click", "MissionButton", "wait", "5", "click", "AreaStressInfo_btn", "wait", "1"));
			UIMissionAreaPopupInfo info = Object.FindObjectOfType<UIMissionAreaPopupInfo>();
			// Four condition rows, each a number label then a contents label; the first and last
			// rows are empty, and each area name is followed by a newline.
			Assert.Equal(new[] { "ConditionNumber:", "ConditionsContents:", "ConditionNumber:■エリアストレス上昇警報", "ConditionsContents:Kabukicho\n",
				"ConditionNumber:■エリアストレス上昇特別警報", "ConditionsContents:Okubo\n", "ConditionNumber:", "ConditionsContents:" }, Labels(info));
			Assert.Equal(0, Host.Program.Steps("click", "BlackBG", "wait", "1"));
			// Unity's overloaded == reports a destroyed component as null, which Assert.Null would
			// not see, so the popup's closing is checked this way.
			Assert.True(info == null);

			// The second tab of area 0's list is a clone named with the suffix _1; its info button
			// opens the order check.
			Assert.Equal(0, Host.Program.Steps("click", "AreaTarget_0", "click", "BGCollider", "wait", "2", "click", "MissionListTab_0(Clone)_1/MissionInfo_btn", "wait", "1"));
			UIMissionOrderCheck order = Object.FindObjectOfType<UIMissionOrderCheck>();
			Assert.Equal(new[] { "ConditionNumber:■条件01", "ConditionsContents:征陸 智己のBODY COEFFICIENT20以上" }, Labels(order));
			// CommonBlackBG closes the order check, then BACK leaves the mission select so the
			// next area target can be clicked.
			Assert.Equal(0, Host.Program.Steps("click", "CommonBlackBG", "wait", "1", "click", "BACK_btn", "wait", "3"));
			Assert.True(order == null);

			// Starting area 1's second mission shows the over-the-limit popup in place of the
			// mission check, as the null check further down asserts.
			Assert.Equal(0, Host.Program.Steps("click", "AreaTarget_1", "click", "BGCollider", "wait", "2", "click", "MissionListTab_0(Clone)_1/MissionTab_btn", "wait", "1"));
			UIMissionPUCCOver over = Object.FindObjectOfType<UIMissionPUCCOver>();
			Assert.Equal(("宜野座 伸元", "", "Akane", "宜野座 伸元"), (MissionScene.Text(over, "MainObject/FontGroup/CharacterName01"), MissionScene.Text(over, "MainObject/FontGroup/CharacterName02"),
				MissionScene.Text(over, "MainObject/FontGroup/Name_01/Name"), MissionScene.Text(over, "MainObject/FontGroup/Name_02/Name")));
			Assert.Null(Object.FindObjectOfType<UIMissionPUMissionCheck>());
			Assert.Empty(EngineHost.Exceptions);
		}

		/// <summary>A player with no patrol drone who has seen the shop: the drone button of the check popup opens the shop's warning.</summary>
		[Fact]
		public void TheDroneButtonWithNoDroneOpensTheShopsWarning()
		{
			MenuWorld.Menu();
			// The shop is opened first so the player has seen it; Button15_02 is the check popup's
			// drone button.
			Assert.Equal(0, Host.Program.Steps("click", "ShopButton", "wait", "2", "click", "MissionButton", "wait", "5", "click", "AreaTarget_0", "click", "BGCollider",
				"wait", "2", "click", "MissionListTab_0/MissionTab_btn", "wait", "1", "click", "Button15_02/Button15", "wait", "1"));
			Assert.Equal("巡査ドローンのストックがありません。", Object.FindObjectOfType<GameMenuShopPopupWindowWarning>().Message.text);
			Assert.Null(Object.FindObjectOfType<UIMissionPUPatrolDrone>());
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void AFailedBackgroundDownloadStillShowsTheAreaMapWithoutItsBackground()
		{
			GameMenuManager menu = MenuWorld.Menu();
			// A 404 for the area background bundle makes that download fail; the page must still
			// reach StageData without exceptions and leave the sprite with no atlas.
			World.Server.Answer("resource/assetbundle/p/" + AudioDownloadTests.Hex("area_bg_atlas_1001"), 404);
			menu.footerManager.PushButton("MissionButton");
			GameMenuMissionPageManager mission = menu.primaryPageRoot[2].GetComponent<GameMenuMissionPageManager>();
			Assert.True(World.RunUntil(() => mission.StageData != null || EngineHost.Exceptions.Count > 0));
			Assert.Empty(EngineHost.Exceptions);
			UISprite bg = GameObject.Find("UIMissionAreaMapBG/AreaMapBG").GetComponent<UISprite>();
			Assert.Null(bg.atlas);
			// Once the forced 404 is replaced, leaving for the main page and coming back requests
			// the bundle again, and the same sprite gets its atlas.
			World.Server.Answer("resource/assetbundle/p/" + AudioDownloadTests.Hex("area_bg_atlas_1001"), (string)null);
			menu.footerManager.PushButton("MainButton");
			EngineHost.Run(1f, 1f / 30f);
			menu.footerManager.PushButton("MissionButton");
			Assert.True(World.RunUntil(() => bg.atlas != null || EngineHost.Exceptions.Count > 0));
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
