using System.Linq;
using UnityEngine;
using Xunit;
using M = MasterDataManager.MasterDataType;

namespace Tests
{
	public class MissionResultSceneTests
	{
		private const string Main = "UiResult_Main/";

		/// <summary>The labels of the result panel, as Result.Start looks them up under UIRoot/UiResult_Main.</summary>
		private static readonly string[] Labels = new[] { "Title/AreaName", "Title/MissionName", "Player/CharacterNameFont/PlayerName" }
			.Concat(new[] { "Player", "SupportMember" }.SelectMany(m => new[] { "CrimeCoefficientParts02Font/CC", "CrimeCoefficientParts02Font/RiseValue" }
				.Concat(Enumerable.Range(1, 3).SelectMany(i => new[] { $"ResultStatusParts0{i}Font/StatusCount", $"ResultStatusParts0{i}Font/RiseValue" }))
				.Select(p => m + "/" + p)))
			.Concat(new[] { "SupportMember/CharacterNameFont/CharacterName", "SupportMember/CharacterNameFont/Romaji",
				"ResultvalueParts11/AreaStressAverageValueFont/Num", "ResultvalueParts11/AreaStressAverageValueFont/RiseValue", "ResultvalueParts12/PsychohazardFont/RiseValue",
				"ResultvalueParts13/PortalPointFont/Num", "ResultvalueParts13/PortalPointFont/RiseValue" })
			.Concat(Enumerable.Range(1, 3).Select(i => $"ResultDominatorParts0{i}/ResultDominatorParts0{i}Font/Value")).ToArray();

		/// <summary>The Result scene: its panels under UIRoot, the menu background, the battle tutorial, and the photo-get prefab.</summary>
		private static Result Scene()
		{
			GameObject ui = new GameObject("UIRoot");
			MissionScene.Add<UILabel>(ui, Labels.Select(l => Main + l).ToArray());
			MissionScene.Add<UISprite>(ui, Main + "Player/Chara_img", Main + "SupportMember/Chara_img");
			foreach (string frame in new[] { "FAILCLEAR", "NORMALCLEAR", "BESTCLEAR", "RETIRE" }) MissionScene.Add<Animation>(ui, Main + frame);
			MissionScene.Node(ui, Main + "NORMALCLEAR/NormalClearFontImage_0");
			MissionScene.Node(ui, Main + "NORMALCLEAR/NormalClearFontImage");
			MissionScene.Add<Animation>(ui, "UiResult_CharaRelease/TouchScreen", "UiResult_AreaStress_First/TouchScreen", "UiResult_AreaStress/TouchScreen",
				"UiResult_AreaStress_First/Event_Object/Event_TouchScreen", Main + "TOUCHSCREEN");
			MissionScene.Add<UILabel>(ui, Enumerable.Range(1, 5).Select(i => $"UiResult_AreaStress/inWindow/AreaName0{i}/Value").ToArray());
			GameObject tutorial = MissionScene.Node(ui, "UiBattle_Tutorial");
			foreach (string p in new[] { "TaroTouch", "TaroTouchRight", "ResultFinish" }.Concat(new[] { "BlackBG", "TuScan", "TuEnemyGauge", "TuDminatorBtn", "TuEvadeBtn",
				"TuLifeGauge", "TuCrimeCoefficient", "TuEliminatorGauge", "TuSubDominator", "TuBlowBtn", "TuNegPossBtn", "TuNegCommand", "TuEnemys1", "TuEnemys2" }.Select(n => "MaskBG/" + n)))
				MissionScene.Node(tutorial, p);
			MissionScene.Add<UILabel>(tutorial, "GnzRight/TuSpeachBalloon/BaTutorialText_lbl", "GnzLeft/TuSpeachBalloon/BaTutorialText_lbl");

			GameObject bg = new GameObject("GameMenuMainBG");
			bg.SetActive(false);
			GameMenu.GameMenuMainBG menuBg = bg.AddComponent<GameMenu.GameMenuMainBG>();
			foreach (string log in new[] { "idLog", "mainLog", "missionLog", "missionGraphLog", "medalLog", "boxLog" }) Inspector.Set(menuBg, log, MissionScene.Add<UILabel>(bg, log));
			Inspector.Set(menuBg, "seekTween", MissionScene.Add<CynoLor.FTweenPosition>(bg, "Seek"));
			Inspector.Set(menuBg, "typeWriters", new CynoLor.FNGUITypeWriter[0]);
			bg.SetActive(true);

			GameObject photoGet = new GameObject("PhotoGet");
			photoGet.SetActive(false);
			GameMenuCommonPhotoGet get = photoGet.AddComponent<GameMenuCommonPhotoGet>();
			Inspector.Set(get, "canvas", photoGet.AddComponent<Canvas>());
			foreach (string p in new[] { "photoGetParticle", "levelupInParticle", "levelupOutParticle" })
			{
				MissionScene.Add<Renderer>(photoGet, p);
				Inspector.Set(get, p, MissionScene.Add<ParticleSystem>(photoGet, p));
			}

			GameObject root = new GameObject("Result");
			root.SetActive(false);
			Result result = root.AddComponent<Result>();
			Inspector.Set(result, "photoGetPrefabs", photoGet);
			result.m_BattleTuto_root = tutorial;
			root.SetActive(true);
			return result;
		}

		[Fact]
		public void ResultSceneCountsTheServersResultIntoTheStatusStressAndPortalPointLabels()
		{
			DataWorld.Global();
			GameObject g = GameObject.Find("GlobalObject");
			foreach (System.Type t in new[] { typeof(ItemDataManager), typeof(MedalDataManager), typeof(TutorialDataManager), typeof(ScreenFader) }) g.AddComponent(t);
			GameObject audio = new GameObject("AudioController");
			audio.SetActive(false);
			AudioManagerTests.Controller(audio);
			audio.AddComponent<BCR_TPS_Audio>();
			audio.SetActive(true);
			EngineHost.Step(1f / 30f);
			TutorialDataManager.Instance.TutorialData = -1;
			DataWorld.Master(M.CHARACTER, """[{"character_id":1002,"name_ja":"Ginoza","type":2}]""");
			DataWorld.Master(M.AREA, """[{"area_id":11,"stage_id":1,"name_ja":"Under","area_no":1,"type":1}]""");
			DataWorld.Master(M.MISSION, """[{"mission_id":1101,"area_id":11,"name_ja":"Sneak","accompany_character_id":1002}]""");
			CharacterDataManager.Instance.CharacterManagerUpdate(null);
			PlayerDataManager.Instance.Player.Name = "Akane";
			ItemDataManager.Instance.UpdateUserItems(new JSONObject("""[{"item_id":1005,"num":40}]"""));
			ItemDataManager.Instance.SetSnapShotItem();
			ItemDataManager.Instance.UpdateUserResultGivenItem(new JSONObject("""[{"category":1,"value":1005,"num":25}]"""));
			PlayerDataManager.Instance.Player.PortalPoint = 65;
			MissionDataManager missions = MissionDataManager.Instance;
			missions.UpdateResultData(new JSONObject("""
				{"unlock_support_id":0,"clear_type":2,"first_clear":0,"get_photo_id":0,"unlock_stage_id":0,"unlock_area_id":0,"unlock_mission_id":0,
				"karanomori_status":0,"support_charcter_id":1002,"mission_id":1101,"p_hazard_diff":-25,
				"p_crime_coef_before":523,"p_crime_coef_after":481,"p_body_coef_before":10,"p_body_coef_after":13,"p_intelli_coef_before":20,"p_intelli_coef_after":20,
				"p_mental_coef_before":30,"p_mental_coef_after":34,"s_crime_coef_before":1000,"s_crime_coef_after":1012,"s_body_coef_before":5,"s_body_coef_after":7,
				"s_intelli_coef_before":6,"s_intelli_coef_after":9,"s_mental_coef_before":7,"s_mental_coef_after":8}
				"""));
			missions.UpdateIngameResult(new JSONObject("""{"paralyzer":3,"eliminator":1,"decomposer":0,"stage_id":0,"ave_area_stress":0}"""));
			Assert.Equal((int)MissionClearType.NORMAL, missions.ResultData.ClearType);

			Scene();
			EngineHost.Step(1f / 30f);
			Transform ui = GameObject.Find("UIRoot").transform;
			string Text(string label) => MissionScene.Text(ui, Main + label);
			bool Shown(string node) => ui.Find(Main + node).gameObject.activeSelf;
			Assert.Equal(("Under", "Sneak", "Akane", "宜野座 伸元"), (Text("Title/AreaName"), Text("Title/MissionName"), Text("Player/CharacterNameFont/PlayerName"),
				Text("SupportMember/CharacterNameFont/CharacterName")));
			Assert.Equal(("52.3", "10", "40"), (Text("Player/CrimeCoefficientParts02Font/CC"), Text("Player/ResultStatusParts01Font/StatusCount"), Text("ResultvalueParts13/PortalPointFont/Num")));
			Assert.False(Shown("Player/ResultStatusParts01Font/RiseValue") || Shown("FAILCLEAR") || Shown("NORMALCLEAR"));

			// After the fade-in the numbers count from the old values to the new ones and the "normal clear" frame opens.
			EngineHost.Run(4f);
			Assert.Equal(new[] { "48.1", "-4.2", "13", "+3", "20", "+0", "34", "+4" }, new[] { "CrimeCoefficientParts02Font/CC", "CrimeCoefficientParts02Font/RiseValue",
				"ResultStatusParts01Font/StatusCount", "ResultStatusParts01Font/RiseValue", "ResultStatusParts02Font/StatusCount", "ResultStatusParts02Font/RiseValue",
				"ResultStatusParts03Font/StatusCount", "ResultStatusParts03Font/RiseValue" }.Select(p => Text("Player/" + p)));
			Assert.Equal(new[] { "101.2", "+1.2", "7", "+2", "9", "+3", "8", "+1" }, new[] { "CrimeCoefficientParts02Font/CC", "CrimeCoefficientParts02Font/RiseValue",
				"ResultStatusParts01Font/StatusCount", "ResultStatusParts01Font/RiseValue", "ResultStatusParts02Font/StatusCount", "ResultStatusParts02Font/RiseValue",
				"ResultStatusParts03Font/StatusCount", "ResultStatusParts03Font/RiseValue" }.Select(p => Text("SupportMember/" + p)));
			Assert.Equal(new[] { "65", "+25", "-2.5", "+3", "+1", "+0" }, new[] { "ResultvalueParts13/PortalPointFont/Num", "ResultvalueParts13/PortalPointFont/RiseValue",
				"ResultvalueParts12/PsychohazardFont/RiseValue" }.Concat(Enumerable.Range(1, 3).Select(i => $"ResultDominatorParts0{i}/ResultDominatorParts0{i}Font/Value")).Select(Text));
			Assert.True(Shown("NORMALCLEAR") && Shown("Player/ResultStatusParts01Font/RiseValue") && !Shown("NORMALCLEAR/NormalClearFontImage"));
			// The stand-in's Animation plays a named clip until stopped: stopping it stands for the frame's clip ending.
			Animation frame = ui.Find(Main + "NORMALCLEAR").GetComponent<Animation>();
			Assert.True(frame.IsPlaying("NormalClearFrame_op"));
			frame.Stop();
			EngineHost.Step(1f / 30f);
			Assert.True(frame.IsPlaying("NORMALCLEAR"));
			frame.Stop();
			EngineHost.Step(1f / 30f);
			Assert.True(frame.IsPlaying("NormalClear_Tween") && Shown("NORMALCLEAR/NormalClearFontImage") && Shown("NORMALCLEAR/NormalClearFontImage_0"));
			Assert.False(Shown("BESTCLEAR") || Shown("RETIRE"));
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
