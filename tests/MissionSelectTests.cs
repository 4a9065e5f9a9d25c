using UnityEngine;
using Xunit;
using Count = PSY_ResultEvaluationCount.CountType;

namespace Tests
{
	/// <summary>Builds what the mission screens look up by path in their scene or prefab.</summary>
	internal static class MissionScene
	{
		public static GameObject Node(GameObject root, string path)
		{
			Transform t = root.transform;
			foreach (string part in path.Split('/'))
			{
				Transform child = t.Find(part);
				if (child == null) { child = new GameObject(part).transform; child.parent = t; }
				t = child;
			}
			return t.gameObject;
		}

		public static T Add<T>(GameObject root, string path) where T : Component
		{
			GameObject go = Node(root, path);
			return go.GetComponent<T>() != null ? go.GetComponent<T>() : go.AddComponent<T>();
		}

		public static void Add<T>(GameObject root, params string[] paths) where T : Component { foreach (string p in paths) Add<T>(root, p); }

		/// <summary>CommonButtons whose prefab UIButton calls Click on a tap.</summary>
		public static void Buttons(GameObject root, params string[] paths)
		{
			foreach (string p in paths) { Add<BoxCollider>(root, p); Add<UIButton>(root, p); Add<CommonButton>(root, p); Add<MissionTapToClick>(root, p); }
		}

		public static void Tap(GameObject root, string path)
		{
			EngineHost.Run(0.2f);
			UICamera.Notify(root.transform.Find(path).gameObject, "OnClick", null);
			EngineHost.Step(1f / 30f);
		}

		public static string Text(Component root, string path) { return root.transform.Find(path).GetComponent<UILabel>().text; }

		/// <summary>A scene object whose Awake reads the fields that the scene sets.</summary>
		public static T Manager<T>(params object[] fields) where T : Component
		{
			GameObject go = new GameObject(typeof(T).Name);
			go.SetActive(false);
			T c = go.AddComponent<T>();
			for (int i = 0; i < fields.Length; i += 2) Inspector.Set(c, (string)fields[i], fields[i + 1]);
			go.SetActive(true);
			return c;
		}
	}

	public class MissionTapToClick : MonoBehaviour
	{
		private void OnClick() { if (GetComponent<UIButton>().enabled) GetComponent<CommonButton>().Click(); }
	}

	public class MissionSelectTests
	{
		private static UIMissionSelect MissionSelectPage()
		{
			const string m = "MainObject/", rw = m + "RewardListParts/RewardListParts01/", ss = "MissionSupportChara_SS/MSCharacter0";
			GameObject page = new GameObject("UIMissionSelect");
			MissionScene.Buttons(page, m + "BACK_btn");
			MissionScene.Add<UILabel>(page, m + "SelectAreaName/AreaName_lbl", m + "StressAverage/Integer_lbl", rw + "Fail_lbl", rw + "NormalClearNumber_lbl", rw + "BestClearNumber_lbl");
			GameObject item = MissionScene.Node(page, m + "HeaderScroll08/HeaderScrollView/MissionListTab");
			item.transform.parent.gameObject.AddComponent<UIScrollView>();
			MissionScene.Buttons(item, "MissionTab_btn", "MissionInfo_btn");
			MissionScene.Add<UILabel>(item, "MissionTab_btn/MissionNumber", "MissionSupportChara_SS/Member01_lbl", "MissionSupportChara_SS/Member02_lbl",
				"MissionSupportChara_SS/Member03_lbl", "DifficultyNumber_lbl");
			MissionScene.Add<UISprite>(item, ss + "1", ss + "2", ss + "3", ss + "1_Status", ss + "2_Status", ss + "3_Status", "LinkLine",
				"ClearTab/FailImage", "ClearTab/NormalClearImage", "ClearTab/BestClearImage", "MissionTab_btn");

			const string b = "MainObject/ButtonGroup/", f = "MainObject/CommonParts/FontGroup/", i = "MainObject/CommonParts/MIssionInfo/", sg = "MainObject/SpriteGroup/";
			GameObject check = new GameObject("PUMissionCheck");
			MissionScene.Buttons(check, b + "Button08/Button08", "CommonBlackBG", b + "Button16/Button16", b + "Button15_01/Button15", b + "Button15_02/Button15");
			MissionScene.Add<UILabel>(check, i + "MissionInfo", i + "Dificulty/Number", f + "StatusParts02_01/StatusCount", f + "StatusParts02_02/StatusCount",
				f + "StatusParts02_03/StatusCount", f + "Status/CrimeCoefficientParts01/font/CrimeCoefficientInteger",
				f + "Status/CrimeCoefficientParts01/font/CrimeCoefficientDecimal", f + "MissionName", i + "AreaAtress/Number");
			MissionScene.Add<UISprite>(check, sg + "CharacterListParts/Sprite/CharacterFaceImage", sg + "GinozaName", sg + "SpFont_Point02",
				b + "Button15_02/SpFont_JyunsaDroneTounyu_JP", "BlackFront");
			check.AddComponent<UIMissionPUMissionCheck>();

			UIMissionSelect select = page.AddComponent<UIMissionSelect>();
			Inspector.Set(select, "missionCheckPrefab", check);
			return select;
		}

		/// <summary>The managers of the menu scene, with the master data of one area's two missions.</summary>
		internal static void MenuScene()
		{
			World.Launch();
			new GameObject("GlobalDataManager").AddComponent<GlobalDataManager>();
			MissionScene.Manager<ScreenColliderManager>("cameraBack", new GameObject("Back"), "cameraFront", new GameObject("Front"),
				"tapCollider", new[] { new GameObject().AddComponent<BoxCollider>(), new GameObject().AddComponent<BoxCollider>() });
			new GameObject("PopupWindowManager").AddComponent<Evac_PopupWindowManager>();
			new GameObject("PlayerDataManager").AddComponent<PlayerDataManager>();
			new GameObject("MissionDataManager").AddComponent<MissionDataManager>();
			new GameObject("MasterDataManager").AddComponent<MasterDataManager>().UpdateMasterData(
				"[{'mission_id':10010102,'name_ja':'Second','mission_no':2,'accompany_character_id':2001,'unlock_character_ids':'2001','unlock_parameters':''}," +
				"{'mission_id':10010101,'name_ja':'First','mission_no':1,'accompany_character_id':2001,'unlock_character_ids':'2001','unlock_parameters':''}]",
				MasterDataManager.MasterDataType.MISSION);
			new GameObject("CharacterDataManager").AddComponent<CharacterDataManager>().SupportCharacters.Add(
				new SupportCharacter { CharacterId = 2001, Type = 2, CrimeCoef = 1234, BodyCoef = 5, IntelliCoef = 6, MentalCoef = 7 });
		}

		internal static AreaData Area(int stress)
		{
			AreaData area = new AreaData { AreaId = 100101, AreaName = "Shinjuku", StageId = 1001, AreaStress = stress };
			area.SetMission(new MissionData { MissionId = 10010102 });
			area.SetMission(new MissionData { MissionId = 10010101 });
			return area;
		}

		[Fact]
		public void MissionSelectListsTheAreaMissionsAndTheCheckPopupStartsTheChosenOne()
		{
			MenuScene();
			UIMissionSelect select = MissionSelectPage();
			int started = 0;
			select.StartMissionHandler += id => started = id;
			select.InitializedHandler += () => select.Setup(new StageData(), Area(2));
			select.StartCoroutine(select.Initialize());

			Transform list = select.transform.Find("MainObject/HeaderScroll08/HeaderScrollView");
			Assert.Equal("Shinjuku", MissionScene.Text(select, "MainObject/SelectAreaName/AreaName_lbl"));
			Assert.Equal("[b]First", MissionScene.Text(list.GetChild(0), "MissionTab_btn/MissionNumber"));
			Transform second = list.GetChild(1);
			Assert.Equal("[b]Second", MissionScene.Text(second, "MissionTab_btn/MissionNumber"));
			Assert.Equal("TOMOMI MASAOKA", MissionScene.Text(second, "MissionSupportChara_SS/Member01_lbl"));
			Assert.False(second.Find("LinkLine").gameObject.activeSelf);

			MissionScene.Tap(second.gameObject, "MissionTab_btn");
			UIMissionPUMissionCheck check = select.UIMissionPUMissionCheck;
			Assert.Equal("Second", MissionScene.Text(check, "MainObject/CommonParts/FontGroup/MissionName"));
			Assert.Equal("123", MissionScene.Text(check, "MainObject/CommonParts/FontGroup/Status/CrimeCoefficientParts01/font/CrimeCoefficientInteger"));

			MissionScene.Tap(check.gameObject, "MainObject/ButtonGroup/Button15_01/Button15");
			Assert.Equal(10010102, started);
			Assert.Empty(EngineHost.Exceptions);
		}

		private static string Run(MissionCoreManager core)
		{
			core.InitInGameState();
			string seen = string.Empty;
			do
			{
				core.NextInGameState();
				seen += " " + core.InGameStateValue + ":" + core.GetCurrentAdvScriptId() + ":" + core.GetCurrentBattleId();
			} while (core.InGameStateValue != MissionCoreManager.InGameState.End);
			return seen.Trim();
		}

		[Fact]
		public void InGameStatesRunThroughTheAdvsAndBattlesThatAreSetAndTheKaranomoriOnesOnlyWhenItOccurs()
		{
			World.Launch();
			MissionCoreManager core = new GameObject("MissionDataManager").AddComponent<MissionDataManager>().Core;
			core.Clear();
			core.SetMissionId("pre", string.Empty, 10010101);
			core.SetKaranomoriId("k1", "k2", "k3", 77);
			Assert.Equal("PreBattleAdv:pre:-1 Battle::10010101 Result::-1 End::-1", Run(core));

			core.SetMissionId(string.Empty, "post", 10010101);
			core.SetKaranomoriFlag(true, false);
			Assert.Equal("KaranomoriAdv1:k1:-1 Battle::10010101 PostBattleAdv:post:-1 Result::-1 KaranomoriAdv2:k2:-1 End::-1", Run(core));

			core.SetKaranomoriFlag(true, true);
			Assert.Equal("KaranomoriAdv1:k1:-1 Battle::10010101 PostBattleAdv:post:-1 Result::-1 KaranomoriAdv2:k2:-1 KaranomoriBattle::77 KaranomoriResult::-1 End::-1", Run(core));

			core.Clear();
			Assert.Equal("Battle::-1 Result::-1 End::-1", Run(core));
		}

		[Fact]
		public void ResultEvaluationCountsABossHitAlsoAsAHitOfItsKindAndIgnoresEmptyCounts()
		{
			World.Launch();
			MissionCoreManager core = new GameObject("MissionDataManager").AddComponent<MissionDataManager>().Core;
			PSY_ResultEvaluationCount count = core.CheckInstanceResultEvaluationCount();
			count.AddCount(Count.HIT_ELIMINATOR, 2);
			count.AddCount(Count.HIT_ELIMINATOR_BOSS);
			count.AddCount(Count.NEGOTIATION_WARNING, 0);
			Assert.Equal(0, count.AddCount(Count.NUM));

			ResultSend send = new ResultSend();
			count.ReferResultSend(ref send);
			Assert.Equal(new[] { 0, 3, 0, 0, 1, 0, 0 }, new[] { send.paralyzer, send.eliminator, send.decomposer, send.paralyzer_boss, send.eliminator_boss, send.decomposer_boss, send.warning });

			core.Clear();
			Assert.Same(count, core.CheckInstanceResultEvaluationCount());
			Assert.Equal(0, count.GetCount(Count.HIT_ELIMINATOR));
			Assert.Equal(0f, new PSY_ResultEvaluationCount.RateCount().CalcRateSuccess());
		}
	}
}
