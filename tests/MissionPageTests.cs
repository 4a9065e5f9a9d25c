using System.Linq;
using GameMenu;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The material that a prefab's renderer keeps and the stand-in's Instantiate does not copy.</summary>
	public class MissionPageMaterial : MonoBehaviour
	{
		private void Awake() { GetComponent<Renderer>().material = new Material(); }
	}

	public class MissionPageTests
	{
		/// <summary>What the mission page's area map finds by name in the scene (itself, its background sprites, situation panel, marquee and 3D camera) and its area target and situation prefabs.</summary>
		private static GameObject AreaMap()
		{
			GameObject map = new GameObject("UIMissionAreaMap");
			MissionScene.Buttons(map, "AreaMap/StageMap_btn", "AreaMap/BackStage_btn", "AreaMap/NextStage_btn", "AreaMap/AreaStressInfo_btn", "BGCollider");
			MissionScene.Add<UILabel>(map, "AreaMap/ResearchRate/Number_lbl", "AreaMap/AreaStress/Integer_lbl",
				"EventMap/BottomInfo/Panel/MarqueeAreaSentencer/MarqueeAreaSentencer_lbl", "EventMap/BottomInfo/Panel/MarqueeAreaSentencer/MarqueeAreaSentencer_lbl_2");
			MissionScene.Add<UISprite>(map, "AreaMap/ResearchRate/ResearchRateGauge", "AreaMap/AreaStressGauge_01/AreaStressGrade", "EventMap/AreaStressGauge_02/AreaStressGrade");
			MissionScene.Node(map, "UISituationPanel");
			GameObject bg = new GameObject("UIMissionAreaMapBG");
			MissionScene.Add<UISprite>(bg, "AreaMapBG", "AreaMapBG_2");
			new GameObject("UI3DCamera").AddComponent<Camera>();
			MissionScene.Node(new GameObject("BottomInfo"), "Panel/MarqueeAreaSentencer");

			GameObject templates = new GameObject("Templates");
			templates.SetActive(false);
			GameObject target = new GameObject("AreaTarget");
			target.transform.parent = templates.transform;
			string[] meshes = new[] { "obj_box" }.Concat(Enumerable.Range(1, 3).Select(i => "group_ball/obj_ball0" + i)).Concat(Enumerable.Range(1, 7).Select(i => "group_ring/obj_ring0" + i)).ToArray();
			foreach (string m in meshes.Select(m => "AreaSelect/area_select/" + m).Concat(new[] { "AreaSelect_Ring/area_select/obj_wave" }))
			{
				MissionScene.Add<MeshRenderer>(target, m);
				MissionScene.Add<MissionPageMaterial>(target, m);
			}
			GameObject situation = new GameObject("AreaSituation");
			situation.transform.parent = templates.transform;
			MissionScene.Add<UILabel>(situation, "UINomalArea/StressNumber", "UINomalArea/AreaName", "UIEventArea/AreaName");
			foreach (string a in new[] { "UINomalArea", "UIEventArea" })
				MissionScene.Add<UISprite>(situation, a + "/ClearSituationLine/ClearSituationFail", a + "/ClearSituationLine/ClearSituationNormal", a + "/ClearSituationLine/ClearSituationBest");
			MissionScene.Node(situation, "UIEventArea/ClearSituationFrame02");
			UIMissionAreaMap areaMap = map.AddComponent<UIMissionAreaMap>();
			Inspector.Set(areaMap, "areaTargetPrefab", target);
			Inspector.Set(areaMap, "areaSituationPrefab", situation);
			return map;
		}

		[Fact]
		public void TheMissionButtonOpensTheMissionPageWhoseAreaMapShowsTheStageAndAreasOfTheMissionListFromTheServer()
		{
			{
				MenuWorld.MenuSystems();
				MasterDataManager master = Singleton<MasterDataManager>.Instance;
				master.UpdateMasterData("[{\"stage_id\":1001,\"name_ja\":\"Shinjuku\",\"type\":1}]", MasterDataManager.MasterDataType.STAGE);
				master.UpdateMasterData("[{\"area_id\":100101,\"stage_id\":1001,\"area_no\":1,\"name_ja\":\"Kabukicho\",\"type\":1,\"symbol_pos_x\":-100,\"symbol_pos_y\":50},"
					+ "{\"area_id\":100102,\"stage_id\":1001,\"area_no\":2,\"name_ja\":\"Okubo\",\"type\":1,\"symbol_pos_x\":120,\"symbol_pos_y\":-40}]", MasterDataManager.MasterDataType.AREA);
				Application.LoadLevel("GameMenu");
				GameMenuManager menu = null;
				Assert.True(World.RunUntil(() => (menu = Object.FindObjectOfType<GameMenuManager>()) != null));
				// The scene's mission page is a dummy: the real page (with the area map it finds by name) takes its place before the menu initializes its pages.
				AreaMap();
				GameObject page = new GameObject("Mission");
				page.AddComponent<GameMenuMissionPageManager>();
				MenuWorld.ReplacePage(menu, 2, page);
				Assert.True(World.RunUntil(() => Singleton<GlobalDataManager>.Instance.enableQuitOperation), string.Join("\n", EngineHost.Exceptions));

				menu.footerManager.PushButton("MissionButton");
				GameMenuMissionPageManager mission = page.GetComponent<GameMenuMissionPageManager>();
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
	}
}
