using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The TPS battle from Ready into play: a clear, a game over and the HUD (issue 9, jobs 1 and 3), and the title's TPS button with no mission.</summary>
	public class TpsPlayTests
	{
		private static string State() { return Inspector.Get<object>(BCR_TPS_Manager.Instance, "m_state").ToString(); }

		private static void Battle(Action<BCR_TPS_Manager> play)
		{
			try { play(MissionFlow.ToPlay()); }
			finally { BCR_TPS_Database.ClearStageInfo(); }
		}

		/// <summary>Boot → Title → its TPS button with no mission chosen: the battle scene, with one of each resident manager (the GlobalObject
		/// that its singletonChecker makes), loads the param list from the download server and waits at the debug entrance, whose mission
		/// buttons (the immediate-mode GUI) no one can press here.</summary>
		[Fact]
		public void TheTitlesTpsButtonWithNoMissionChosenWaitsAtTheDebugEntranceForAStage()
		{
			World.Fresh(false);
			BCR_TPS_Database.ClearStageInfo();
			Assert.Equal(0, Host.Program.Main(new[] { "Boot", "wait", "0.5", "tap", "wait", "5", "send", "Title", "OnButtonTPS", "wait", "5" }));
			Assert.Equal("TPS", Application.loadedLevelName);
			Assert.Equal(("DebugEntrance", "WaitSetup"), (Inspector.Get<object>(UnityEngine.Object.FindObjectOfType<BCR_TPS_Main>(), "m_state").ToString(), State()));
			Assert.True(OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.IsInitialized);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<MissionDataManager>());
			Assert.Single(UnityEngine.Object.FindObjectsOfType<PSY_SceneManager>());
		}

		/// <summary>The stage's one enemy post is entered and its enemy shot dead (the damage its ray would deal): no enemy is left,
		/// so the manager plays the game-clear demo and ends in GameClear.</summary>
		[Fact]
		public void KillingTheLastEnemyPlaysTheGameClearDemoToTheClear()
		{
			Battle(manager =>
			{
				manager.PopEnemy("enemy1", GameObject.Find("Stage/PlayerEntry").GetComponent<BCR_TPS_PathNode>());
				BCR_TPS_Enemy enemy = manager.FindActiveEnemyByName("enemy1");
				Assert.NotNull(enemy);
				((BCR_TPS_EnemySoldier)enemy).Damage(10000, 100, enemy.transform.position, true, 0, BCR_TPS_EnemySoldier.DeadAction.Normal, Vector3.zero);
				Assert.True(manager.IsAllEnemyDead());
				Assert.Equal("GameClearDemo", State());
				// the demo sends the result to the game server and plays on
				Assert.True(World.RunUntil(() => manager.IsGameClear() || EngineHost.Exceptions.Count > 0, 20f));
				Assert.Empty(EngineHost.Exceptions);
			});
		}

		/// <summary>An enemy's shot takes the player's life to 0: the player dies, the manager waits out the delay, plays the
		/// game-over demo (which sends the result) and ends in GameOver.</summary>
		[Fact]
		public void LosingAllLifePlaysTheGameOverDemoToTheGameOver()
		{
			Battle(manager =>
			{
				manager.GetPlayer().Damage(1000, 100, BCR_TPS_WeaponHoldType.HandGun, Vector3.zero, Vector3.forward);
				Assert.Equal(0, manager.GetPlayer().GetLife());
				Assert.True(World.RunUntil(() => State() == "GameOverDemo" || EngineHost.Exceptions.Count > 0, 20f));
				Assert.True(World.RunUntil(() => manager.IsGameOver() || EngineHost.Exceptions.Count > 0, 20f));
				Assert.Empty(EngineHost.Exceptions);
				// then BCR_TPS_Main leaves for the result scene
				Assert.True(World.RunUntil(() => Application.loadedLevelName == PSY_SceneManager.SCENE_RESULT, 10f));
			});
		}

		/// <summary>The HUD shows the battle's numbers: the mission's 60 s on the upper time label, and the player's life on the gauge.</summary>
		[Fact]
		public void TheHudShowsTheTimeLimitAndThePlayersLife()
		{
			Battle(manager =>
			{
				GameObject upper = GameObject.Find("UIRoot/UiBattle_Upper");
				string time = upper.transform.Find("TimeLimit/TimeCount_lbl").GetComponent<UILabel>().text;
				Assert.Equal("01.00", time);
				manager.GetPlayer().Damage(30);
				Assert.Equal(70, manager.GetPlayer().GetLife());
				UISprite gauge = GameObject.Find("UIRoot/UiBattle_Player/LifeGauge/LifeGauge").GetComponent<UISprite>();
				Assert.Equal(0.7f, gauge.fillAmount, 3);
				EngineHost.Run(0.5f);
				Assert.Empty(EngineHost.Exceptions);
			});
		}
	}
}
