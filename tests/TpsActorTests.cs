using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The TPS actors (player, Dominator gun, bullets, enemy soldiers) in the mission's battle, its clock stopped.</summary>
	public class TpsActorTests
	{
		/// <summary>The mission flow into play (MissionFlow.ToPlay); then the body.</summary>
		private static void InBattle(Action<BCR_TPS_Manager> body)
		{
			{
				try
				{
					MissionFlow.ToPlay();
					UnityEngine.Object.FindObjectOfType<BCR_TPS_Main>().enabled = false;   // the battle's clock and script stop: the test drives the actors
					BCR_TPS_Time.SetTimeScale(1f);
					body(BCR_TPS_Manager.Instance);
					Assert.Empty(EngineHost.Exceptions);
				}
				finally { BCR_TPS_Database.ClearStageInfo(); }
			}
		}

		/// <summary>The first enemy soldier.</summary>
		private static BCR_TPS_EnemySoldier FirstEnemy(BCR_TPS_Manager manager)
		{
			BCR_TPS_Enemy found = null;
			manager.EnumerateEnemy(e => { found = e; return false; });
			return (BCR_TPS_EnemySoldier)found;
		}

		/// <summary>An enemy's entry post at z 30, and the node 10 m ahead (towards the player) where its path goes on.</summary>
		private static BCR_TPS_PathNode Path()
		{
			BCR_TPS_PathNode post = new GameObject("enemy1").AddComponent<BCR_TPS_PathNode>();
			post.transform.position = new Vector3(0, 0, 30);
			BCR_TPS_PathNode next = new GameObject("enemy1_next").AddComponent<BCR_TPS_PathNode>();
			next.transform.position = new Vector3(0, 0, 20);
			post.ForwardNode = next;
			EngineHost.Step(1f / 30f);   // the nodes measure their paths in Start
			return post;
		}

		private static List<BCR_TPS_Bullet> Flying()
		{
			return new List<BCR_TPS_Bullet>(BCR_TPS_Manager.Instance.GetDynamicObjectRoot().GetComponentsInChildren<BCR_TPS_Bullet>());
		}

		/// <summary>What a bullet's ray does on a hit (TPS_Bullet.UpdateBullet → DamageGunshot → Damage; rays hit nothing here, nor pass the enemy's line-of-sight check).</summary>
		private static void Hit(BCR_TPS_EnemySoldier enemy, int damage, BCR_TPS_EnemySoldier.DeadAction action = BCR_TPS_EnemySoldier.DeadAction.Normal)
		{
			enemy.Damage(damage, 10, enemy.GetLockOnPosition(), false, 0, action, Vector3.zero);
		}

		private static bool Shot(BCR_TPS_Target target, int damage)
		{
			return target.DamageGunshot(damage, 10, new Ray(new Vector3(0, 1, 20), Vector3.back), new RaycastHit(), new Vector3(0, 1, 20), BCR_TPS_Target.DamageAttribute.None);
		}

		[Fact]
		public void PlayerShotSpendsDominatorEnergyEmptyGunIsRechargedAndAHitLowersLife()
		{
			InBattle(manager =>
			{
				BCR_TPS_PlayerHand hand = manager.GetPlayerHand();
				BCR_TPS_Gun gun = UnityEngine.Object.FindObjectOfType<BCR_TPS_Gun>();
				hand.HandUp();
				hand.Shoot(null, new Vector3(0, 1, 20));
				Assert.Equal(60f, gun.GetBulletEnergy());
				Assert.False(hand.CanShoot());   // cooling down
				EngineHost.Run(2.5f);
				Assert.True(hand.CanShoot());
				hand.HandUp();
				hand.Shoot(null, new Vector3(0, 1, 20));
				Assert.Equal(20f, gun.GetBulletEnergy());
				Assert.True(hand.IsOutOfBullet());
				EngineHost.Run(2.5f);
				Assert.False(hand.CanShoot());
				hand.EnergizeGun();
				Assert.False(hand.IsOutOfBullet());
				Assert.True(hand.CanShoot());

				BCR_TPS_Player player = manager.GetPlayer();
				Shot(player, 30);
				Assert.Equal(70, player.GetLife());
			});
		}

		[Fact]
		public void PlayerShotFliesFromTheGunAndItsHitDoesTheDominatorDamage()
		{
			InBattle(manager =>
			{
				BCR_TPS_EnemySoldier enemy = FirstEnemy(manager);
				enemy.Activate("enemy1", Path());
				BCR_TPS_PlayerHand hand = manager.GetPlayerHand();
				hand.HandUp();
				hand.Shoot(enemy.GetLockOnLocator(), enemy.GetLockOnPosition());
				BCR_TPS_Bullet bullet = Assert.Single(Flying());
				Vector3 start = bullet.transform.position;
				EngineHost.Step(1f / 30f);
				Assert.True(Vector3.Distance(start, bullet.transform.position) > 1f);   // 250 m/s
				Assert.Equal(1000, Inspector.Get<int>(bullet, "m_damage"));
				Hit(enemy, Inspector.Get<int>(bullet, "m_damage"));
				Assert.Equal(1500, enemy.GetLife());
				Assert.False(enemy.IsDead());
			});
		}

		[Fact]
		public void EnemyEntersAlongItsPathShootsAtThePlayerAndDiesUnderHits()
		{
			InBattle(manager =>
			{
				BCR_TPS_EnemySoldier enemy = FirstEnemy(manager);
				enemy.Activate("enemy1", Path());
				Assert.True(enemy.IsActive() && enemy.gameObject.activeSelf);
				EngineHost.Run(0.5f);
				float z = enemy.transform.position.z;
				Assert.True(z < 29f && z >= 20f, "z " + z);

				BCR_TPS_Player player = manager.GetPlayer();
				enemy.StartActionAttack(1);
				Assert.True(World.RunUntil(() => Flying().Count > 0, 3f));
				BCR_TPS_Bullet shot = Flying()[0];
				Assert.Equal(20, Inspector.Get<int>(shot, "m_damage"));
				// the enemy's bullet reaching the player, as its ray would
				Shot(player, Inspector.Get<int>(shot, "m_damage"));
				Assert.Equal(80, player.GetLife());

				Hit(enemy, 1000);
				Assert.False(enemy.IsDead());
				Hit(enemy, 2000, BCR_TPS_EnemySoldier.DeadAction.Collapse);
				Assert.Equal(0, enemy.GetLife());
				Assert.True(enemy.IsDead() && enemy.IsDeadPause());
				Assert.True(World.RunUntil(() => !enemy.gameObject.activeSelf, 10f));   // the death motion ends and the body goes
				Assert.False(enemy.IsActive());
			});
		}

		[Fact]
		public void PlayerIgnoresDamageWhileInvincibleAndLethalDamageStopsLifeAtZeroAndStartsDying()
		{
			InBattle(manager =>
			{
				BCR_TPS_Player player = manager.GetPlayer();
				player.SetInvincible(true);
				Assert.True(Shot(player, 30));   // not taken: the bullet goes on
				Assert.Equal(100, player.GetLife());
				player.SetInvincible(false);
				Assert.False(Shot(player, 150));
				Assert.Equal(0, player.GetLife());
				Assert.True(player.IsDying());
				Assert.True(Shot(player, 30));   // a dying player takes no more
				Assert.Equal(0, player.GetLife());
			});
		}

		[Fact]
		public void EnemyWeaponWaitsItsFiringIntervalAndADeadEnemyTakesNoMoreHits()
		{
			InBattle(manager =>
			{
				BCR_TPS_EnemySoldier enemy = FirstEnemy(manager);
				enemy.Activate("enemy1", Path());
				BCR_TPS_SoldierWeapon weapon = Inspector.Get<BCR_TPS_Soldier>(enemy, "m_soldier").GetEquipWeapon();
				Vector3 aim = manager.GetPlayer().GetLockOnPosition();
				Assert.NotNull(weapon.ShootAt(null, aim, BCR_TPS_Target.DamageAttribute.None, BCR_TPS_Target.Attribute.Enemy));
				Assert.Null(weapon.ShootAt(null, aim, BCR_TPS_Target.DamageAttribute.None, BCR_TPS_Target.Attribute.Enemy));
				Assert.Equal(1, weapon.GetShootCount());
				EngineHost.Run(0.6f);   // firingSpeed 0.5 s
				Assert.NotNull(weapon.ShootAt(null, aim, BCR_TPS_Target.DamageAttribute.None, BCR_TPS_Target.Attribute.Enemy));
				Assert.Equal(2, weapon.GetShootCount());

				Hit(enemy, 2500, BCR_TPS_EnemySoldier.DeadAction.Collapse);
				Assert.True(enemy.IsDead());
				Assert.True(Shot(enemy, 1000));   // the shot misses the dead
				Assert.Equal(0, enemy.GetLife());
			});
		}
	}
}
