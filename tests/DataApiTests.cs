using System;
using System.Linq;
using UnityEngine;
using Xunit;
using M = MasterDataManager.MasterDataType;

namespace Tests
{
	/// <summary>Master data set for a test, and the game server's answer to one request.</summary>
	internal static class DataWorld
	{
		/// <summary>
		/// Loads the JSON as that master type, as the download would.
		/// </summary>
		public static void Master(M type, string json) => MasterDataManager.Instance.UpdateMasterData(json, type);

		/// <summary>Has the game server answer the request that the call sends (to the path) with the JSON; returns the error code the game keeps.</summary>
		public static int Answer(Action<CommunicationManager> call, string path, WEBAPI_TYPE api, CONNECTION_PROCESS process, string json)
		{
			World.Server.Answer(path, json);
			CommunicationManager cm = CommunicationManager.Instance;
			call(cm);
			// Waits up to 10 s for this API's CONNECT_END, then reads the error code kept for the
			// process.
			Assert.True(World.RunUntil(() => cm.webapi_status[(int)api] == (int)CommunicationManager.WEBAPI_STATUS.CONNECT_END, 10f));
			return ErrorManager.Instance.GetWebApiErrorType(process);
		}
	}

	public class DataApiTests
	{
		/// <summary>
		/// Unlock fields for the missions that the tests give no real condition: character 0 and no
		/// parameters.
		/// </summary>
		private const string Unlock = "\"unlock_character_ids\":\"0\",\"unlock_parameters\":\"\"";

		private static int MissionList()
		{
			World.Resident();
			DataWorld.Master(M.STAGE, """[{"stage_id":1,"name_ja":"Slum","type":1}]""");
			// Area 101 has type 11 and is listed among the event areas, not as the stage's normal
			// area.
			DataWorld.Master(M.AREA, """[{"area_id":11,"stage_id":1,"name_ja":"Under","area_no":1,"type":1,"condition_best":2},{"area_id":101,"stage_id":1,"type":11}]""");
			DataWorld.Master(M.MISSION, $$"""[{"mission_id":1101,"area_id":11,"name_ja":"Sneak",{{Unlock}}},{"mission_id":1102,"area_id":11,{{Unlock}}},{"mission_id":10101,"area_id":101,{{Unlock}}}]""");
			return DataWorld.Answer(cm => cm.WebApiMissionList(), "api/mission/list", WEBAPI_TYPE.MISSION_LIST, CONNECTION_PROCESS.MISSION_LIST_PROCESS, """
				{"status_detail_code":2000,"user_mission":[{"mission_id":1101,"best_clear":1,"normal_clear":2,"fail":0,"stage_id":1,"area_id":11}],
				"stage_list":[{"stage_id":1,"investigate_rate":50,"ave_area_stress":1.5}],
				"area_list":[{"stage_id":1,"type":1,"area_id":11,"area_stress":30,"psychohazard":1},{"stage_id":1,"type":11,"area_id":101,"area_stress":0,"psychohazard":0}],
				"mission_list":[{"mission_id":1101,"area_id":11},{"mission_id":1102,"area_id":11},{"mission_id":10101,"area_id":101}]}
				""");
		}

		[Fact]
		public void ExStressCareAnswerUpdatesThePlayerAndTheSupportCharacters()
		{
			World.Resident();
			DataWorld.Master(M.CHARACTER, """[{"character_id":2,"name_ja":"Masaoka","type":1},{"character_id":3,"type":2},{"character_id":10001,"type":1}]""");

			// A 2001 status still applies the data and is the code returned.
			int code = DataWorld.Answer(cm => cm.WebApiExStressCare("{}"), "api/character/exstresscare", WEBAPI_TYPE.EX_STRESS_CARE, CONNECTION_PROCESS.EX_STRESS_CARE_PROCESS, """
				{"status_detail_code":2001,"server_time":"2020-01-02 03:04:05",
				"modify_user_base":{"crime_coef":120,"body_coef":50,"intelli_coef":60,"mental_coef":70,"ex_stress_care":1},
				"support_character":[{"character_id":2,"crime_coef":1000,"body_coef":1,"intelli_coef":2,"mental_coef":3,"ex_stress_care":4}]}
				""");

			Assert.Equal(2001, code);
			Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), GlobalDataManager.Instance.serverTime);
			Assert.Equal((120, 1), (PlayerDataManager.Instance.Player.CrimeCoef, PlayerDataManager.Instance.Player.ExStressCareNum));
			// Characters 2 and 3 become support characters and 10001 does not. Only 2, which the
			// answer names, is unlocked.
			Assert.Equal([2, 3], CharacterDataManager.Instance.SupportCharacters.ConvertAll(c => c.CharacterId));
			SupportCharacter masaoka = CharacterDataManager.Instance.GetSupportChara(2);
			Assert.True(masaoka.Unlocked && masaoka.IsOver && masaoka.CrimeCoef == 1000);
			Assert.False(CharacterDataManager.Instance.GetSupportChara(3).Unlocked);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void AnswerWithAnErrorCodeOrWithoutOneSetsNoData()
		{
			World.Resident();
			int Check(string json) => DataWorld.Answer(cm => cm.WebApiCheck("{}"), "api/check.php", WEBAPI_TYPE.CHECK, CONNECTION_PROCESS.CHECK_PROCESS, json);

			// An error status sets nothing. An answer with no status code gives 99995 and sets
			// nothing either. Only 2000 stores the theme.
			Assert.Equal(4001, Check("""{"status_detail_code":4001,"theme_id":5}"""));
			Assert.Equal(0, PlayerDataManager.Instance.ThemeId);
			Assert.Equal(99995, Check("""{"theme_id":5}"""));
			Assert.Equal(0, PlayerDataManager.Instance.ThemeId);
			Assert.Equal(2000, Check("""{"status_detail_code":2000,"theme_id":5}"""));
			Assert.Equal(5, PlayerDataManager.Instance.ThemeId);
		}

		[Fact]
		public void MissionListBuildsStagesAreasAndMissionsOnTheMasterData()
		{
			Assert.Equal(2000, MissionList());
			MissionDataManager missions = MissionDataManager.Instance;
			StageData stage = missions.GetStageData(1);
			Assert.Equal("Slum", stage.StageName);
			Assert.Equal(33.3f, stage.StageAchieveRate, 3);
			AreaData area = missions.GetAreaDataFromAreaId(11);
			// Area 11 is the stage's psycho-hazard area because the answer flags it with
			// psychohazard 1.
			Assert.Same(area, stage.GetPsychoHazardData());
			// The name and required best clears come from the area master; the clear and fail
			// counts come from user_mission.
			Assert.Equal(("Under", 30, 2, 1, 1, 0), (area.AreaName, area.AreaStress, area.RequiredBestClear, area.BestClearNum, area.NormalClearNum, area.FailNum));
			MissionData mission = missions.GetMissionData(1101);
			Assert.Equal("Sneak", mission.MissionName);
			Assert.True(mission.IsBestClear && mission.IsNormalClear && !mission.IsFail);
			Assert.Same(missions.AllEventAreaData[0], missions.GetAreaDataFromAreaId(101));
			Assert.Equal(10101, missions.GetMissionData(10101).MissionId);
		}

		[Fact]
		public void AnUnlockGroupOfSeveralConditionsStaysWithItsCharacter()
		{
			World.Resident();
			DataWorld.Master(M.CHARACTER, """[{"character_id":2001,"name_ja":"Masaoka","type":1},{"character_id":2002,"name_ja":"Ginoza","type":1}]""");
			DataWorld.Master(M.STAGE, """[{"stage_id":1,"name_ja":"Slum","type":1}]""");
			DataWorld.Master(M.AREA, """[{"area_id":11,"stage_id":1,"name_ja":"Under","area_no":1,"type":1}]""");
			// Each parenthesised group belongs to the character at the same place in the id list.
			// The comma inside a group does not split it.
			DataWorld.Master(M.MISSION, """[{"mission_id":1101,"area_id":11,"unlock_character_ids":"2001,2002","unlock_parameters":"(2<20,3<30),(1>1000)"}]""");
			DataWorld.Answer(cm => cm.WebApiMissionList(), "api/mission/list", WEBAPI_TYPE.MISSION_LIST, CONNECTION_PROCESS.MISSION_LIST_PROCESS, """
				{"status_detail_code":2000,"user_mission":[],"stage_list":[{"stage_id":1,"investigate_rate":0,"ave_area_stress":1}],
				"area_list":[{"stage_id":1,"type":1,"area_id":11,"area_stress":1,"psychohazard":0}],"mission_list":[{"mission_id":1101,"area_id":11}]}
				""");
			MissionData mission = MissionDataManager.Instance.GetMissionData(1101);
			Assert.Equal(new[] { "(2<20,3<30)", "(1>1000)" }, mission.UnlockChara.Select(u => u.RequiredParam));
			Assert.Equal(3, mission.MissionOrder.Count);
		}

		[Fact]
		public void DroneRecallAndMissionResultsUpdateTheirAreasAndClears()
		{
			MissionList();
			MissionDataManager missions = MissionDataManager.Instance;
			GlobalDataManager.Instance.LookPsychoHazard = true;

			// Status 1 marks an area as psycho-hazard and resets LookPsychoHazard. Both entries
			// name stage 1, yet its average stays the first entry's 0.5.
			missions.ExecDorone(new JSONObject("""[{"area_id":11,"area_stress":10,"status":0,"stage_id":1,"ave_area_stress":0.5},{"area_id":101,"area_stress":7,"status":1,"stage_id":1,"ave_area_stress":9}]"""));
			Assert.False(missions.GetAreaDataFromAreaId(11).IsPsychoHazard);
			Assert.Equal(10, missions.GetAreaDataFromAreaId(11).AreaStress);
			Assert.True(missions.GetAreaDataFromAreaId(101).IsPsychoHazard);
			Assert.False(GlobalDataManager.Instance.LookPsychoHazard);
			Assert.Equal(0.5f, missions.GetStageData(1).AveAreaStress);

			missions.ModifyMissionData(new JSONObject("""[{"mission_id":1102,"best_clear":0,"normal_clear":1,"fail":1,"stage_id":1,"area_id":11}]"""));
			MissionData mission = missions.GetMissionData(1102);
			Assert.True(!mission.IsBestClear && mission.IsNormalClear && mission.IsFail);
			Assert.True(missions.IsClearMission(1102, MissionClearType.FAIL));
			Assert.True(missions.IsClearMission(1101, MissionClearType.BEST));
		}

		[Fact]
		public void BoxAndPhotoBookTakeTheirItemsAndLevelsFromTheMasters()
		{
			World.Resident();
			DataWorld.Master(M.ITEM, """[{"item_id":3,"name_ja":"Drone","maximum":9}]""");
			DataWorld.Master(M.PHOTO, """[{"photo_id":1001,"type":1,"stage":1,"voice_release_lv":2},{"photo_id":1002,"type":1,"stage":1},{"photo_id":3001,"type":3,"stage":5}]""");

			// A photo present (category 2) shows as item 1006, with its photo id taken from
			// present_value. An item present takes its id from present_value and its name and
			// maximum from the ITEM master.
			BoxDataManager.Instance.UpdateBoxDatas(new JSONObject("""
				[{"present_id":1,"present_category":2,"present_value":"900001","comment":"login","date_created":"2020-01-02 03:04:05"},
				{"present_id":2,"present_category":1,"present_value":3,"num":5,"comment":"event","date_created":"2020-01-03 00:00:00"}]
				"""));
			BoxItem photo = BoxDataManager.Instance.GetBoxItem(1), drone = BoxDataManager.Instance.GetBoxItem(2);
			Assert.Equal((1006, 1, 900001L), (photo.ItemId, photo.ItemNum, photo.PhotoId));
			Assert.Equal((3, 5, "Drone", 9), (drone.ItemId, drone.ItemNum, drone.ItemName, drone.ItemMax));

			PhotoDataManager photos = PhotoDataManager.Instance;
			photos.UpdatePhotoDatas(new JSONObject("""[{"photo_id":1001,"photo_lv":1}]"""));
			// Photo 3001, of type 3, is listed under stage 0 instead of its stage 5.
			Assert.Equal(2, photos.GetStagePhotoData(1).PhotoList.Count);
			Assert.Equal(3001, photos.GetStagePhotoData(0).PhotoList[0].PhotoId);
			Photo first = photos.GetStagePhotoData(1).GetPhotoData(1001L);
			// The voice needs photo level 2 (voice_release_lv), so level 1 unlocks only the photo.
			Assert.True(first.IsUnlock && !first.IsVoiceUnlock);

			// 1001 goes from level 1 to 2, which levels it up and unlocks its voice. 1002 is new,
			// so it is a first get.
			photos.UpdateUserPhotoData(new JSONObject("""[{"photo_id":1001,"photo_lv":2},{"photo_id":1002,"photo_lv":1}]"""));
			GetPhotoResult levelUp = photos.AllGetPhotoData[0], newOne = photos.AllGetPhotoData[1];
			Assert.True(levelUp.IsLevelUp && levelUp.IsVoiceUnlock && !levelUp.IsFirstGet && levelUp.PrevPhotoLevel == 1);
			Assert.True(newOne.IsFirstGet && !newOne.IsLevelUp);

			// A gacha with a stage_id unlocks that stage's gacha. The type 2 gacha without a stage
			// is the event gacha, and its price is its film cost.
			photos.UpdateGachaList(new JSONObject("""[{"gacha_id":9,"stage_id":1,"price":3,"type":1},{"gacha_id":10,"price":5,"type":2}]"""));
			Assert.True(photos.GetStagePhotoData(1).IsGachaUnlock);
			Assert.Equal((10, 5), (photos.GetStagePhotoDataFromEventType().GachaId, photos.GetStagePhotoDataFromEventType().GachaFilm));
		}
	}
}
