/*
 * Tests of TPS battle rules that run without a battle: mission rewards against a score, Dominator
 * mode and shot delay, the object pool's order of reuse, and the enemy's weapon choice.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TpsRuleTests
	{
		private static BCR_TPS_Reward Reward(int category, int score, int rare) { return new BCR_TPS_Reward { category = category, score = score, rare = rare }; }

		[Fact]
		public void MissionResultCountsTheCardPacksUnderTheScoreAndRatesByTheirShare()
		{
			// Category 0 rewards at scores 10, 30 and 40 are normal and the one at 20 is rare; the
			// category 1 reward at 15 is not counted in the results below.
			BCR_TPS_Database.SetRewardList(new List<BCR_TPS_Reward> { Reward(0, 10, 0), Reward(1, 15, 0), Reward(0, 20, 1), Reward(0, 30, 0), Reward(0, 40, 0) });
			BCR_TPS_Manager manager = new BCR_TPS_Manager();
			BCR_TPS_MissionPlayEvaluation rating;
			int normal, rare;
			try
			{
				// At score 25, the rewards at 10 and 20 count (one normal and one rare), while 15
				// is category 1: the result is Normal.
				manager.GetMissionPlayResult(25, out rating, out normal, out rare);
				Assert.Equal(new object[] { BCR_TPS_MissionPlayEvaluation.Normal, 1, 1 }, new object[] { rating, normal, rare });
				// Score 40 reaches all four category 0 packs: three normal and one rare, rated
				// Good.
				manager.GetMissionPlayResult(40, out rating, out normal, out rare);
				Assert.Equal(new object[] { BCR_TPS_MissionPlayEvaluation.Good, 3, 1 }, new object[] { rating, normal, rare });
				// Score 9 reaches no pack, which is rated Bad.
				manager.GetMissionPlayResult(9, out rating, out normal, out rare);
				Assert.Equal(new object[] { BCR_TPS_MissionPlayEvaluation.Bad, 0, 0 }, new object[] { rating, normal, rare });
			}
			finally { BCR_TPS_Database.ClearReward(); }
		}

		[Fact]
		public void DominatorModeFollowsTheCrimeCoefficientAndSetsTheShotDelay()
		{
			World.Launch();
			BCR_TPS_PlayerHand hand = new GameObject("Hand").AddComponent<BCR_TPS_PlayerHand>();
			// The crime coefficient chooses the mode: 0 gives decomposer, 2999 paralyzer, and 3000
			// eliminator.
			Assert.Equal(BCR_TPS_PlayerHand.DominatorType.decomposer, hand.getDominatorType(0));
			Assert.Equal(BCR_TPS_PlayerHand.DominatorType.paralyzer, hand.getDominatorType(2999));
			Assert.Equal(BCR_TPS_PlayerHand.DominatorType.eliminator, hand.getDominatorType(3000));
			// The decomposer's delay is 110/60 ≈ 1.8333 s.
			Assert.Equal(110f / 60f, BCR_TPS_PlayerHand.GetDelayTime(BCR_TPS_PlayerHand.DominatorType.decomposer), 4);
		}

		[Fact]
		public void ObjectPoolHandsOutIdleObjectsFirstAndThenReusesInTurn()
		{
			World.Launch();
			BCR_TPS_ObjectPool<Transform> pool = new BCR_TPS_ObjectPool<Transform>();
			// The pool holds two inactive copies.
			pool.Create(new GameObject("Ammo"), 2, false);
			GameObject first = pool.Pop();
			first.SetActive(true);
			GameObject second = pool.Pop();
			second.SetActive(true);
			Assert.NotSame(first, second);
			// Both copies are active, so the third Pop reuses them in turn, starting with the
			// first.
			Assert.Same(first, pool.Pop());
			first.SetActive(false);
			// Once the first is inactive again, it is handed out as the idle one.
			Assert.Same(first, pool.Pop());
		}

		[Fact]
		public void EnemyAttackPatternPicksWeaponsByTheirUseRatio()
		{
			BCR_TPS_Stage.AttackPattern pattern = new BCR_TPS_Stage.AttackPattern();
			pattern.elementArray.Add(new BCR_TPS_Stage.AttackPatternElement { weaponIndex = 4, useRatio = 0 });
			pattern.elementArray.Add(new BCR_TPS_Stage.AttackPatternElement { weaponIndex = 7, useRatio = 3 });
			// A weapon with a use ratio of 0 is never picked, so 20 draws all give weapon 7.
			for (int i = 0; i < 20; i++) Assert.Equal(7, pattern.SelectWeapon());
			// A pattern with no elements is not enabled.
			Assert.False(new BCR_TPS_Stage.AttackPattern().IsEnable());
		}
	}
}
