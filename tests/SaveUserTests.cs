/*
 * Tests that per-user local saves, the user data and the player data keep and rebuild their
 * values. The tests cover restarts, switching users, tampering, the param reload, ticket refills
 * and the player rank table. Each test starts and ends with `SaveTests.Wipe()`, so no saved state
 * carries between tests. `LocalSave` stands for a restart: it re-reads the preferences and
 * launches again, and what the previous run stored must come back through
 * `SetupCurrentUserSaveData`.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using BCR.Network.Task;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SaveUserTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test and disposes it afterwards, so the wipe runs
		/// before and after every test.
		/// </summary>
		public SaveUserTests() { SaveTests.Wipe(); }
		public void Dispose() { SaveTests.Wipe(); }

		/// <summary>A (re)start of the game with the local save on its own object.</summary>
		private static BCR_LocalSaveManager LocalSave(string gcid)
		{
			// Re-reading the stored preferences before the launch is what lets a second call find
			// what the first run saved.
			PlayerPrefs.Reload();
			World.Launch();
			BCR_LocalSaveManager save = new GameObject("LocalSave").AddComponent<BCR_LocalSaveManager>();
			// The same id finds the same data again, and a different id gets data of its own, as
			// the end of the first test checks.
			save.SetupCurrentUserSaveData(gcid);
			return save;
		}

		/// <summary>
		/// Only the notice ids are set; the notices are all unread when received.
		/// </summary>
		private static MyPage Notices(params int[] ids)
		{
			MyPage page = new MyPage { notice = new List<Infomation>() };
			foreach (int id in ids) page.notice.Add(new Infomation { id = id });
			return page;
		}

		[Fact]
		public void LocalSaveIsKeptAcrossARestart()
		{
			BCR_LocalSaveManager save = LocalSave("G:1");
			save.SetOptionBGM(false);
			save.SetFavoriteWeapon(76, true);
			save.SetFavoriteWeapon(77, true);
			// A favourite that is set and then cleared must come back cleared after the restart.
			save.SetFavoriteWeapon(77, false);
			save.SetFavoriteVehicle(1, true);
			BCR_UserData_Mypage mypage = new BCR_UserData_Mypage(null);
			mypage.Receive(Notices(1, 2, 3));
			mypage.ReadInfo(2);

			save = LocalSave("G:1");
			Assert.False(save.GetOptionBGM());
			// SE was never changed, so it reads its default of on.
			Assert.True(save.GetOptionSE());
			Assert.True(save.IsFavoriteWeapon(76));
			Assert.False(save.IsFavoriteWeapon(77));
			Assert.True(save.IsFavoriteVehicle(1));
			mypage = new BCR_UserData_Mypage(null);
			mypage.Receive(Notices(1, 2, 3));
			// Notices 1, 2 and 3 arrive again, and only 2 was read before the restart, so 1 and 3
			// are new: 2 in all.
			Assert.False(mypage.IsNewInfo(2));
			Assert.Equal(2, mypage.GetNewInfoNum());

			// Switching to another user on the same manager shows none of the first user's
			// favourites or read notices.
			save.SetupCurrentUserSaveData("G:2");
			Assert.False(save.IsFavoriteWeapon(76));
			Assert.False(save.IsReadInfo(2));
		}

		[Fact]
		public void AnAlteredLocalSaveIsDetectedAndAllPreferencesAreDropped()
		{
			BCR_LocalSaveManager save = LocalSave("G:1");
			save.SetOptionSE(false);
			save.SetFavoriteWeapon(76, true);
			// The stored user string is edited directly, turning favourite 76 into 99, without
			// going through the save manager.
			PlayerPrefs.SetString("mUserDatas", PlayerPrefs.GetString("mUserDatas").Replace("76", "99"));
			// Flushing to storage makes the next Reload see the edited string.
			PlayerPrefs.Save();

			save = LocalSave("G:1");
			Assert.True(save.IsErrorData());
			Assert.False(save.IsFavoriteWeapon(99));
			Assert.False(save.IsFavoriteWeapon(76));
			// The whole save is dropped, including the system data key, not only the edited user
			// entry.
			Assert.False(PlayerPrefs.HasKey("mSystemData"));
		}

		/// <summary>
		/// Minimal params: rank 1 has a card box of 20 and a deck cost of 30, rank 2 needs 150 exp,
		/// and the card box grows by 5 per extension, up to 10.
		/// </summary>
		private static BCR_ParamList Params()
		{
			BCR_ParamList list = ScriptableObject.CreateInstance<BCR_ParamList>();
			list.weapon = new BCR_List_WeaponData { list = new List<BCR_List_Weapon>() };
			list.vehicle = new BCR_List_VehicleData { list = new List<BCR_List_Vehicle> { new BCR_List_Vehicle { id = 1 } } };
			list.skill = new BCR_List_SkillData { list = new List<BCR_List_Skill> { new BCR_List_Skill { id = 1, key_name = "SKILL_1" } } };
			list.userStatus = new BCR_List_UserStatusData { list = new List<BCR_List_UserStatus> {
				new BCR_List_UserStatus { rank = 1, card_box_size = 20, weapon_deck_cost = 30, tps_life = 3 },
				new BCR_List_UserStatus { rank = 2, required_exp = 150 } } };
			list.constValue = new BCR_List_ConstValueData { list = new List<BCR_List_ConstValue> {
				new BCR_List_ConstValue { id = (int)BCR_Define_ConstValue.CARD_BOX_EXTEND_MAX, value = 10 },
				new BCR_List_ConstValue { id = (int)BCR_Define_ConstValue.CARD_BOX_EXTEND_SIZE, value = 5 } } };
			return list;
		}

		/// <summary>The Title scene opened on its own (a debug boot): the main system holds the params and the user data.</summary>
		private static BCR_UserData DebugBoot()
		{
			World.Launch();
			EngineHost.Reset();
			EngineHost.StartScene("Title");
			// One frame lets the Title scene set up the main system before the components are
			// added to it.
			EngineHost.Step(1f / 30f);
			World.MainSystem.gameObject.AddComponent<BCR_ParamManager>();
			return World.MainSystem.gameObject.AddComponent<BCR_UserData>();
		}

		[Fact]
		public void UserDataOfADebugBootComesFromTheVirtualServerAndTakesItsParams()
		{
			BCR_UserData user = DebugBoot();
			// Before any params exist, the values come from the virtual server and next exp reads
			// 0.
			Assert.Equal(999, user.GetUserId());
			Assert.Equal(500, user.Status().GetGold());
			Assert.Equal(0, user.Status().GetNextExp());
			Assert.Equal(1, user.Equip().GetEquipAvator((BCR_Define_Avator)1));
			Assert.True(user.Equip().IsEquipWeapon(76));
			Assert.False(new BCR_UserData_Division(user).IsJoinDivision());

			BCR_ParamManager.Instance.SetParamList(Params());
			// The reload recomputes from the params: next exp becomes rank 2's 150, and the deck
			// cost becomes rank 1's 30.
			user.OnParamReload();
			Assert.Equal(150, user.Status().GetNextExp());
			Assert.Equal(30, user.Status().GetWeaponDeckCost());
			user.Receive(new UserStatus { rank = 1, card_box_extend = 2, div_id = 4 });
			// 20 base slots plus 2 extensions × 5 each = 30.
			Assert.Equal(20 + 2 * 5, user.Status().GetCardBoxSize());
			// After a status with div_id 4, the same kind of check that failed before now reports
			// a joined division.
			Assert.True(new BCR_UserData_Division(user).IsJoinDivision());
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TicketsRefillWhenTheirTimeIsUpAndStatusAsksForUpdatesOnlyWhenLoggedIn()
		{
			BCR_UserData user = DebugBoot();
			user.Receive(new UserStatus { ticket = 2, ticket_max = 5, ticket_cmp_time = 600 });
			EngineHost.Step(1f / 30f);
			Assert.Equal(2, user.Status().GetTpsTicket());
			// A completion time of 600 leaves about 600 s to wait, less the one 1/30 s step, so
			// the tickets stay at 2.
			Assert.InRange(user.Status().GetTpsTicketRestTime(), 599, 600);
			World.Login.Logout();
			Assert.False(user.Status().IsNeedUpdate());

			// A completion time of 0 refills the tickets to ticket_max (5) on the next step.
			user.Receive(new UserStatus { ticket = 2, ticket_max = 5, ticket_cmp_time = 0 });
			EngineHost.Step(1f / 30f);
			Assert.Equal(5, user.Status().GetTpsTicket());

			World.Login.RequestLogin();
			Assert.True(World.RunUntil(() => World.Login.IsLoggedIn()));
			// Once logged in, the status asks for an update, whereas after the logout it did not.
			Assert.True(user.Status().IsNeedUpdate());
		}

		[Fact]
		public void PlayerBaseTakesTheSavedUserIdWithTheServersUserBase()
		{
			PlayerDataManager player = SaveTests.Launch();
			// The id given here is kept, and a fresh launch at the end reads it back as "1234".
			player.UpdateUserId(new JSONObject("1234"));
			player.PlayerDataManagerUpdate(new JSONObject("{\"name\":\"朱\",\"crime_coef\":1000,\"body_coef\":1,\"intelli_coef\":2,\"mental_coef\":3," +
				"\"last_support_chara_id\":7,\"date_next_stress_care\":\"2026-01-02 03:04:05\",\"rest_stress_care_sec\":60,\"view_info\":1," +
				"\"age_verification\":2,\"mission_id\":11,\"ma_purchased\":0,\"ma_purchased_max\":5000,\"gender\":1,\"ex_stress_care\":0,\"last_stress_care_index\":2}"));
			Assert.Equal(1234, player.Player.UserId);
			Assert.Equal("朱", player.Player.Name);
			Assert.True(player.Player.IsOver);
			Assert.True(player.Player.IsViewInfo);
			Assert.Equal(2, player.GetStressCareTimeType());
			Assert.Equal("1234", SaveTests.Launch().GetUserId());
		}

		[Fact]
		public void PlayerRankTableIsLoadedFromItsBundleAndLookedUpByRankOrExp()
		{
			PlayerDataManager player = SaveTests.Launch();
			JSONThread.CreateInstance();
			{
				// A 404 for the rank bundle must end the update with status 500 and leave the
				// table unloaded.
				World.Server.Answer("resource/assetbundle/p/" + AudioDownloadTests.Hex("jm_m_player_rank"), 404);
				player.StartCoroutine(player.PlayerRankDataUpdate());
				Assert.True(World.RunUntil(() => player.PlayerRankDataUpdateStatus != 0));
				Assert.Equal(500, player.PlayerRankDataUpdateStatus);
				Assert.False(player.isPlayerRankDataLoaded);

				// With the 404 answer removed, the same coroutine loads the table.
				World.Server.Answer("resource/assetbundle/p/" + AudioDownloadTests.Hex("jm_m_player_rank"), null);
				player.StartCoroutine(player.PlayerRankDataUpdate());
				Assert.True(World.RunUntil(() => player.isPlayerRankDataLoaded));
			}
			Assert.Equal(3, player.GetPlayerMaxRank());
			// Ranks outside the table clamp to its ends: 0 gives 1, and 9 gives the maximum, 3.
			Assert.Equal(new[] { 1, 2, 3, 3 }, new[] { 0, 2, 3, 9 }.Select(r => player.GetPlayerRankData(r).rankID));
			Assert.Equal(100, player.GetPlayerRankExpNow(2));
			Assert.Equal(300, player.GetPlayerRankExpNext(2));
			// 150 exp falls between rank 2's 100 and its next threshold of 300, so it maps to rank
			// 2.
			Assert.Equal(2, player.GetPlayerRankExpNowFromExp(150));
		}
	}
}
