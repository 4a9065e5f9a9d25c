/*
 * Builds a finished mission's state by hand once the new player's menu has loaded the master data,
 * then loads the Result scene and checks its labels before and after the count-up. The item
 * snapshot is taken before the result's given items are applied, so the scene can show a starting
 * value and a gain. UpdateResultData and UpdateIngameResult supply the coefficients, the hazard
 * change and the weapon counts the scene reads. Two frames after LoadLevel the labels still hold
 * the old values; four seconds later they hold the new ones with their differences, and only the
 * normal-clear frame is open.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MissionResultSceneTests
	{
		private const string Main = "UiResult_Main/";

		[Fact]
		public void ResultSceneCountsTheServersResultIntoTheStatusStressAndPortalPointLabels()
		{
			MenuWorld.Menu();   // the master data and the player from the server's answers
			TutorialDataManager.Instance.TutorialData = -1;
			ItemDataManager.Instance.UpdateUserItems(new JSONObject("""[{"item_id":1005,"num":40}]"""));
			// The snapshot holds 40 before 25 more are given, so the portal point label starts at
			// 40 and later shows 65 with +25.
			ItemDataManager.Instance.SetSnapShotItem();
			ItemDataManager.Instance.UpdateUserResultGivenItem(new JSONObject("""[{"category":1,"value":1005,"num":25}]"""));
			PlayerDataManager.Instance.Player.PortalPoint = 65;
			MissionDataManager missions = MissionDataManager.Instance;
			// clear_type 2 is what the assertion below reads as MissionClearType.NORMAL.
			missions.UpdateResultData(new JSONObject("""
				{"unlock_support_id":0,"clear_type":2,"first_clear":0,"get_photo_id":0,"unlock_stage_id":0,"unlock_area_id":0,"unlock_mission_id":0,
				"karanomori_status":0,"support_charcter_id":2001,"mission_id":10010101,"p_hazard_diff":-25,
				"p_crime_coef_before":523,"p_crime_coef_after":481,"p_body_coef_before":10,"p_body_coef_after":13,"p_intelli_coef_before":20,"p_intelli_coef_after":20,
				"p_mental_coef_before":30,"p_mental_coef_after":34,"s_crime_coef_before":1000,"s_crime_coef_after":1012,"s_body_coef_before":5,"s_body_coef_after":7,
				"s_intelli_coef_before":6,"s_intelli_coef_after":9,"s_mental_coef_before":7,"s_mental_coef_after":8}
				"""));
			missions.UpdateIngameResult(new JSONObject("""{"paralyzer":3,"eliminator":1,"decomposer":0,"stage_id":0,"ave_area_stress":0}"""));
			Assert.Equal((int)MissionClearType.NORMAL, missions.ResultData.ClearType);

			Application.LoadLevel("Result");
			// LoadLevel takes effect on the next frame; the second frame lets the scene set its
			// starting labels.
			EngineHost.Step(1f / 30f);
			EngineHost.Step(1f / 30f);
			Transform ui = GameObject.Find("UIRoot").transform;
			string Text(string label) => MissionScene.Text(ui, Main + label);
			bool Shown(string node) => ui.Find(Main + node).gameObject.activeSelf;
			Assert.Equal(("Kabukicho", "First", "Akane", "征陸 智己"), (Text("Title/AreaName"), Text("Title/MissionName"), Text("Player/CharacterNameFont/PlayerName"),
				Text("SupportMember/CharacterNameFont/CharacterName")));
			// Crime coefficients arrive in tenths: 523 shows as 52.3 and later 481 as 48.1, a
			// change of -4.2; body starts at 10 and counts to 13.
			Assert.Equal(("52.3", "10", "40"), (Text("Player/CrimeCoefficientParts02Font/CC"), Text("Player/ResultStatusParts01Font/StatusCount"), Text("ResultvalueParts13/PortalPointFont/Num")));
			Assert.False(Shown("Player/ResultStatusParts01Font/RiseValue") || Shown("FAILCLEAR") || Shown("NORMALCLEAR"));

			// After the fade-in the numbers count from the old values to the new ones and the "normal clear" frame opens.
			EngineHost.Run(4f);
			// Each difference is after minus before, with its sign: body 13-10 gives +3,
			// intelligence 20-20 gives +0, mental 34-30 gives +4.
			Assert.Equal(new[] { "48.1", "-4.2", "13", "+3", "20", "+0", "34", "+4" }, new[] { "CrimeCoefficientParts02Font/CC", "CrimeCoefficientParts02Font/RiseValue",
				"ResultStatusParts01Font/StatusCount", "ResultStatusParts01Font/RiseValue", "ResultStatusParts02Font/StatusCount", "ResultStatusParts02Font/RiseValue",
				"ResultStatusParts03Font/StatusCount", "ResultStatusParts03Font/RiseValue" }.Select(p => Text("Player/" + p)));
			// The support member's 1000 to 1012 in tenths gives 101.2 and +1.2; body 5 to 7 gives
			// +2.
			Assert.Equal(new[] { "101.2", "+1.2", "7", "+2", "9", "+3", "8", "+1" }, new[] { "CrimeCoefficientParts02Font/CC", "CrimeCoefficientParts02Font/RiseValue",
				"ResultStatusParts01Font/StatusCount", "ResultStatusParts01Font/RiseValue", "ResultStatusParts02Font/StatusCount", "ResultStatusParts02Font/RiseValue",
				"ResultStatusParts03Font/StatusCount", "ResultStatusParts03Font/RiseValue" }.Select(p => Text("SupportMember/" + p)));
			// p_hazard_diff -25 shows as -2.5, and the weapon counts paralyzer 3, eliminator 1 and
			// decomposer 0 show as +3, +1 and +0.
			Assert.Equal(new[] { "65", "+25", "-2.5", "+3", "+1", "+0" }, new[] { "ResultvalueParts13/PortalPointFont/Num", "ResultvalueParts13/PortalPointFont/RiseValue",
				"ResultvalueParts12/PsychohazardFont/RiseValue" }.Concat(Enumerable.Range(1, 3).Select(i => $"ResultDominatorParts0{i}/ResultDominatorParts0{i}Font/Value")).Select(Text));
			// The frame's open and font clips are done at once: its font images show and its looping tween plays on.
			Animation frame = ui.Find(Main + "NORMALCLEAR").GetComponent<Animation>();
			Assert.True(Shown("NORMALCLEAR") && Shown("Player/ResultStatusParts01Font/RiseValue"));
			Assert.True(frame.IsPlaying("NormalClear_Tween") && Shown("NORMALCLEAR/NormalClearFontImage") && Shown("NORMALCLEAR/NormalClearFontImage_0"));
			// Only the frame of this clear type opens; for a normal clear neither the best-clear
			// frame nor the retire frame shows.
			Assert.False(Shown("BESTCLEAR") || Shown("RETIRE"));
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
