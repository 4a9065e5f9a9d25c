using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The TPS battle from Ready into play: a clear, a game over and the HUD (issue 9, jobs 1 and 3).</summary>
	public class TpsPlayTests
	{
		private static string State() { return Inspector.Get<object>(BCR_TPS_Manager.Instance, "m_state").ToString(); }

		private static void ToReady()
		{
			TpsBattleTests.ToReady();
			Transform uiRoot = UnityEngine.Object.FindObjectOfType<BCR_TPS_System>().GetUI().transform.Find("UIRoot");
			// the start banners' and the decoration's clips are editor-made art, which the prefab form does not carry
			foreach (string banner in new[] { "UiBattle_Conversion/Start", "UiBattle_Conversion/Zone", "UiBattle_Conversion/End", "UiBattle_Decoration" })
				uiRoot.Find(banner).GetComponent<Animation>().clip = new AnimationClip { name = banner.Replace('/', '_') };
			// so are the hand's motions
			foreach (BCR_TPS_HandAnimation hand in UnityEngine.Object.FindObjectsOfType<BCR_TPS_HandAnimation>())
				foreach (BCR_TPS_HandAnimationParam.Property motion in Inspector.Get<BCR_TPS_HandAnimation.Subset>(hand, "m_animSubsetList").animationList)
					motion.clip = new AnimationClip { name = "hand" + motion.GetHashCode() };
		}

		/// <summary>Title → TPS → Ready (as TpsBattleTests), then the start delay until the manager is Playable with the HUD started.</summary>
		private static BCR_TPS_Manager Play()
		{
			ToReady();
			// a player past the first-result tutorials (whose mission data a first result would delete)
			Singleton<TutorialDataManager>.Instance.TutorialData = (1L << (int)TutorialType.OLD_RESULT) | (1L << (int)TutorialType.FIRST_RESULT);
			Assert.True(World.RunUntil(() => State() == "Playable" && Inspector.Get<bool>(UI(), "m_IsFinishStart") || EngineHost.Exceptions.Count > 0, 10f));
			EngineHost.Run(0.5f);
			Assert.Empty(EngineHost.Exceptions);
			return BCR_TPS_Manager.Instance;
		}

		private static BCR_TPS_UI UI() { return UnityEngine.Object.FindObjectOfType<BCR_TPS_System>().GetUI(); }

		private static void Battle(Action<BCR_TPS_Manager> play)
		{
			try { play(Play()); }
			finally { BCR_TPS_Database.ClearStageInfo(); }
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
