using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The rules the TPS battle's jobs rest on, in the mission's battle (MissionFlow.ToPlay): rays against the colliders' bounds, the
	/// lock-on and scan, the Dominator's energy; and the title's TPS button with no mission.</summary>
	public class TpsPlayTests
	{
		private static string State() { return Inspector.Get<object>(BCR_TPS_Manager.Instance, "m_state").ToString(); }

		private static void Battle(Action<BCR_TPS_Manager> play)
		{
			try
			{
				play(MissionFlow.ToPlay());
				Assert.Empty(EngineHost.Exceptions);
			}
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

		/// <summary>A ray finds the nearest active collider whose world bounds it enters within its length (the enemy's box at its post, 12 m
		/// ahead), and nothing above the box or short of it; the player's tap on the screen locks on only what its ray finds: a tap beside the
		/// enemy does nothing, the click on the enemy locks it on and starts the scan, which after the scan time shows its crime coefficient and
		/// unlocks the paralyzer (under 300).</summary>
		[Fact]
		public void ARayFindsTheNearestBoundsItEntersAndATapLocksOnOnlyTheEnemyItsRayFinds()
		{
			Battle(manager =>
			{
				BCR_TPS_Enemy enemy = GameObject.Find(MissionFlow.Enemy).GetComponent<BCR_TPS_Enemy>();
				Vector3 eye = BCR_TPS_Camera.GetWorldCamera().transform.position, body = enemy.GetComponent<Collider>().bounds.center;
				BCR_TPS_Manager.RaycastResult hit;
				Assert.True(manager.Raycast(new Ray(eye, body - eye), 100f, BCR_TPS_Target.Attribute.Lockable, BCR_TPS_Manager.TargetFilter.Include, out hit));
				Assert.Same(enemy, hit.target);
				Assert.Equal(11.6f, hit.hitInfo.point.z, 2);
				RaycastHit[] hits = Physics.RaycastAll(new Ray(eye, body - eye), 100f, 1);
				Assert.Equal(hits.Select(h => h.distance).OrderBy(d => d), hits.Select(h => h.distance));
				Assert.False(manager.Raycast(new Ray(eye, body + Vector3.up * 2f - eye), 100f, BCR_TPS_Target.Attribute.Lockable, BCR_TPS_Manager.TargetFilter.Include, out hit));
				Assert.False(manager.Raycast(new Ray(eye, body - eye), 10f, BCR_TPS_Target.Attribute.Lockable, BCR_TPS_Manager.TargetFilter.Include, out hit));

				Input.Tap(new Vector2(40f, 200f));
				EngineHost.Run(0.2f);
				Assert.Null(manager.GetPlayer().getLockOnTarget());
				Assert.Equal(0, Host.Program.Steps("click", MissionFlow.Enemy, "wait", "1"));
				Assert.Same(enemy, manager.GetPlayer().getLockOnTarget());
				Assert.True(enemy.isStartScan() && !enemy.isScaned());
				Assert.Null(GameObject.Find(MissionFlow.Paralyzer));
				Assert.Equal(0, Host.Program.Steps("wait", "6"));
				Assert.True(enemy.isScaned());
				UILabel crime = GameObject.Find("UiBattle_ShotMode/Analyze/CrimeCoefficientCountMain_lbl").GetComponent<UILabel>();
				string scanned = (enemy.getCurrentCrimeCoefficent() / 10f).ToString("F1");
				Assert.True(World.RunUntil(() => crime.text == scanned, 5f), crime.text);   // counted up to the enemy's crime coefficient
				Assert.NotNull(GameObject.Find(MissionFlow.Paralyzer));
			});
		}

		/// <summary>The Dominator's energy (the gun's consumption, as the HUD's battery counts it): a paralyzer shot uses none, an eliminator shot a
		/// quarter; below a quarter the gun is out, and the battle leaves play for the out-of-energy demo.</summary>
		[Fact]
		public void TheParalyzerUsesNoEnergyTheEliminatorAQuarterAndAnEmptyGunStopsPlay()
		{
			Battle(manager =>
			{
				BCR_TPS_PlayerHand hand = manager.GetPlayerHand();
				BCR_TPS_Gun gun = UnityEngine.Object.FindObjectOfType<BCR_TPS_Gun>();
				Vector3 aside = new Vector3(20f, 1f, 30f);
				hand.Shoot(null, aside);
				Assert.Equal(100f, gun.GetBulletEnergy());
				Assert.False(hand.CanShoot());   // the shot's delay
				hand.ChangeWeapon(BCR_TPS_PlayerHand.DominatorType.eliminator);
				List<float> left = new List<float>();
				for (int i = 0; i < 4; i++)
				{
					Assert.True(World.RunUntil(() => hand.CanShoot() || hand.IsOutOfBullet(), 5f));
					hand.Shoot(null, aside);
					left.Add(gun.GetBulletEnergy());
				}
				Assert.Equal(new[] { 75f, 50f, 25f, 0f }, left);
				Assert.True(hand.IsOutOfBullet());
				EngineHost.Step(1f / 30f);
				Assert.Equal("OutofAmmoDemoDelay", State());
			});
		}
	}
}
