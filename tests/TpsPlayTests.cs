using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The rules the TPS battle's jobs rest on, in the mission's battle (MissionFlow.ToPlay): rays against the colliders' bounds, the
	/// lock-on, the Dominator's energy and the buy window of an empty gun.</summary>
	public class TpsPlayTests
	{
		private static string State() { return Inspector.Get<object>(BCR_TPS_Manager.Instance, "m_state").ToString(); }

		/// <summary>
		/// Stage info is cleared even when an assert fails, so the next test does not start inside
		/// this mission.
		/// </summary>
		private static void Battle(Action<BCR_TPS_Manager> play)
		{
			try
			{
				play(MissionFlow.ToPlay());
				Assert.Empty(EngineHost.Exceptions);
			}
			finally { BCR_TPS_Database.ClearStageInfo(); }
		}

		/// <summary>A ray finds the nearest active collider whose world bounds it enters within its length (the enemy's box at its post, 12 m
		/// ahead), and nothing above the box or short of it; the player's tap on the screen locks on only what its ray finds, so a tap beside the
		/// enemy locks on nothing (the click on it: MissionResultFlowTests).</summary>
		[Fact]
		public void ARayFindsTheNearestBoundsItEntersAndATapBesideTheEnemyLocksOnNothing()
		{
			Battle(manager =>
			{
				BCR_TPS_Enemy enemy = GameObject.Find(MissionFlow.Enemy).GetComponent<BCR_TPS_Enemy>();
				Vector3 eye = BCR_TPS_Camera.GetWorldCamera().transform.position, body = enemy.GetComponent<Collider>().bounds.center;
				BCR_TPS_Manager.RaycastResult hit;
				Assert.True(manager.Raycast(new Ray(eye, body - eye), 100f, BCR_TPS_Target.Attribute.Lockable, BCR_TPS_Manager.TargetFilter.Include, out hit));
				Assert.Same(enemy, hit.target);
				// The hit is on the near face of the enemy's box, not at its centre 12 m ahead.
				Assert.Equal(11.6f, hit.hitInfo.point.z, 2);
				RaycastHit[] hits = Physics.RaycastAll(new Ray(eye, body - eye), 100f, 1);
				// The hits come back sorted by distance, which picking the nearest rests on.
				Assert.Equal(hits.Select(h => h.distance).OrderBy(d => d), hits.Select(h => h.distance));
				// 2 m above the centre, the ray passes over the box.
				Assert.False(manager.Raycast(new Ray(eye, body + Vector3.up * 2f - eye), 100f, BCR_TPS_Target.Attribute.Lockable, BCR_TPS_Manager.TargetFilter.Include, out hit));
				// A length of 10 ends short of the face at 11.6.
				Assert.False(manager.Raycast(new Ray(eye, body - eye), 10f, BCR_TPS_Target.Attribute.Lockable, BCR_TPS_Manager.TargetFilter.Include, out hit));

				Input.Tap(new Vector2(40f, 200f));
				EngineHost.Run(0.2f);
				Assert.Null(manager.GetPlayer().getLockOnTarget());
			});
		}

		/// <summary>The Dominator's energy (the gun's consumption, as the HUD's battery counts it): a paralyzer shot uses none, an eliminator shot a
		/// quarter; below a quarter the gun is out, and the battle leaves play for the out-of-energy demo. With no spare Dominator, its buy window
		/// (the shop's warning) reads the shop's products, which the battle has not had yet; the player's cancel ends the battle out of energy
		/// (status 3 to api/ingame/result) and the Result scene follows.</summary>
		[Fact]
		public void TheParalyzerUsesNoEnergyTheEliminatorAQuarterAndAnEmptyGunOpensTheBuyWindowWhoseCancelEndsTheBattle()
		{
			Battle(manager =>
			{
				BCR_TPS_PlayerHand hand = manager.GetPlayerHand();
				BCR_TPS_Gun gun = UnityEngine.Object.FindObjectOfType<BCR_TPS_Gun>();
				Vector3 aside = new Vector3(20f, 1f, 30f);
				hand.Shoot(null, aside);
				// The paralyzer shot left the full 100.
				Assert.Equal(100f, gun.GetBulletEnergy());
				Assert.False(hand.CanShoot());   // the shot's delay
				hand.ChangeWeapon(BCR_TPS_PlayerHand.DominatorType.eliminator);
				List<float> left = new List<float>();
				for (int i = 0; i < 4; i++)
				{
					// Waits out the shot delay. Being out of energy also ends the wait, so a gun
					// that is already empty cannot hang the loop.
					Assert.True(World.RunUntil(() => hand.CanShoot() || hand.IsOutOfBullet(), 5f));
					hand.Shoot(null, aside);
					left.Add(gun.GetBulletEnergy());
				}
				// 100 less 25 per shot: 75, 50, 25, then 0.
				Assert.Equal(new[] { 75f, 50f, 25f, 0f }, left);
				Assert.True(hand.IsOutOfBullet());
				EngineHost.Step(1f / 30f);
				Assert.Equal("OutofAmmoDemoDelay", State());
				Assert.True(World.RunUntil(() => GameObject.Find("GameMenuShopPopupWindowWarning(Clone)/Message") != null || EngineHost.Exceptions.Count > 0, 10f));
				// Half a second lets the warning window finish opening before its text is read.
				Assert.Equal(0, Host.Program.Steps("wait", "0.5"));
				Assert.Equal(("BuyEnergy", "予備ドミネーターのストックがありません。"), (State(), GameObject.Find("GameMenuShopPopupWindowWarning(Clone)/Message").GetComponent<UILabel>().text));
				// The shop list is asked for when the window opens, since the battle had no
				// products yet.
				Assert.Equal("api/shop/list", World.Asked().Last(p => p.StartsWith("api/")));
				Assert.Equal(0, Host.Program.Steps("click", "ButtonToCancel"));
				Assert.True(World.RunUntil(() => Application.loadedLevelName == "Result" || EngineHost.Exceptions.Count > 0, 60f));
				Assert.Equal(3, MissionFlow.SentStatus("api/ingame/result"));
			});
		}
	}
}
