using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TpsBattleTests
	{
		/// <summary>Boot → Title → the TPS button → the manager's loading states up to Ready, with the bundles of the game's download server.</summary>
		internal static void ToReady()
		{
			World.Launch();
			EngineHost.Run(0.5f);
			Input.Tap(new Vector2(Screen.width / 2, Screen.height / 2));
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "Title" && World.Login.IsLoggedIn()));
			EngineHost.Run(0.5f);
			UnityEngine.Object.FindObjectOfType<BCR_Title>().OnButtonTPS();
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "TPS"));
			// the mission flow's battle choice, which BCR_TPS_Main picks up once the param list is in
			Singleton<MissionDataManager>.Instance.Core.SetMissionId("", "", 1001);
			Singleton<MissionDataManager>.Instance.Core.NextInGameState();
			Assert.True(World.RunUntil(() => BCR_TPS_Manager.Instance.IsReady() || EngineHost.Exceptions.Count > 0));
			Assert.Empty(EngineHost.Exceptions);
		}

		/// <summary>Title → TPS scene → the manager's loading states, served by the game's download server, up to Ready.</summary>
		[Fact]
		public void TitleTpsButtonLoadsTheBattleThroughTheAssetManagerUpToReady()
		{
			{
				try
				{
					ToReady();
					BCR_TPS_Manager manager = BCR_TPS_Manager.Instance;
					Assert.Equal(1f, manager.GetSetupProgress());
					Assert.Equal(1001, BCR_TPS_Database.GetMissionId());
					Assert.NotNull(UnityEngine.Object.FindObjectOfType<BCR_TPS_Environment>());
					Assert.NotNull(AudioController.GetAudioItem("vo_battle_dominator_001"));
					Assert.Equal("BGM", AudioController.GetAudioItem("bgm_battle_001").category.Name);
					Assert.True(manager.GetPlayer().IsReady() && manager.GetPlayerHand().IsReady());
					Assert.Equal(100, manager.GetPlayer().GetLife());
					Assert.Equal(BCR_TPS_PlayerHand.DominatorType.paralyzer, manager.GetPlayerHand().GetGunType());
					List<BCR_TPS_Enemy> enemies = new List<BCR_TPS_Enemy>();
					manager.EnumerateEnemy(e => { enemies.Add(e); return true; });
					Assert.Equal(5, enemies.Count);
					Assert.All(enemies, e => Assert.True(e.IsReady() && !e.IsActive()));
				}
				finally { BCR_TPS_Database.ClearStageInfo(); }
			}
		}
	}
}
