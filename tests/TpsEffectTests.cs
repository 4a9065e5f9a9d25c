using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The TPS battle's effects: explosions, breaking parts and screen, effects that run in real time during slow motion or pause.</summary>
	public class TpsEffectTests
	{
		/// <summary>A target that keeps the explosion damage and collision impact it is dealt.</summary>
		private sealed class Dummy : BCR_TPS_Target
		{
			/// <summary>
			/// Explosion damage and collision impact are kept in separate lists, so each test can
			/// check one without the other.
			/// </summary>
			public readonly List<int> Damage = new List<int>();
			public readonly List<int> Impact = new List<int>();
			public override Attribute GetAttribute() { return Attribute.Enemy; }
			public override void OnDamageExplosionDuelTarget(int a_damage, int a_impact, Vector3 a_position, float a_radius, DamageAttribute a_attr) { Damage.Add(a_damage); }
			public override void OnDamageCollisionDuelTarget(int a_impact, Collision a_collision, DamageAttribute a_attr) { Impact.Add(a_impact); }
		}

		private static Dummy Target(float x)
		{
			GameObject go = new GameObject("Target");
			go.transform.position = new Vector3(x, 0f, 0f);
			go.AddComponent<BoxCollider>();
			return go.AddComponent<Dummy>();
		}

		/// <summary>A fresh launch with the TPS audio (ids "se", "se2") and the battle time at 1x.</summary>
		private static void Launch()
		{
			World.Launch();
			GameObject audio = new GameObject("AudioController");
			// The object stays inactive while the controller is set up, so BCR_TPS_Audio does not
			// Awake until the audio ids exist.
			audio.SetActive(false);
			AudioManagerTests.Controller(audio);
			audio.AddComponent<BCR_TPS_Audio>();
			audio.SetActive(true);
			BCR_TPS_Time.Initialize();
		}

		[Fact]
		public void ExplosionSoundsAndDamagesTargetsInItsRadiusByDistanceOnceThenHidesWhenItsEffectEnds()
		{
			Launch();
			// The manager is set by hand and cleared in finally, so no other test sees it.
			BCR_TPS_Manager.s_instance = new BCR_TPS_Manager();
			try
			{
				Dummy near = Target(0f), mid = Target(3.5f), far = Target(20f);
				foreach (Dummy t in new[] { near, mid, far }) BCR_TPS_Manager.Instance.EntryTarget(t);
				BCR_TPS_Explosion explosion = new GameObject("Explosion").AddComponent<BCR_TPS_Explosion>();
				Assert.False(explosion.gameObject.activeSelf);
				ParticleSystem fire = new GameObject("Fire").AddComponent<ParticleSystem>();
				// The fire's 2 s duration decides how long the explosion object stays active.
				fire.duration = 2f;
				fire.transform.parent = explosion.transform;
				Inspector.Set(explosion, "m_effectArray", new[] { fire });
				explosion.m_nearExplosionAudioId = "se";
				explosion.m_farExplosionAudioId = "se2";
				EngineHost.Run(1.2f);   // a target ignores blasts in the battle's first second

				explosion.Explode(Vector3.zero, 0.5f, 10f, 10, 50, 0, 100, BCR_TPS_Target.DamageAttribute.None, true);
				Assert.True(AudioController.IsPlaying("se"));
				Assert.False(AudioController.IsPlaying("se2"));
				// The damage is dealt within the blast's 0.5 s, so 0.7 s covers it.
				EngineHost.Run(0.7f);
				Assert.Equal(new[] { 50 }, near.Damage);   // at the centre: the full damage
				// The 38 fits damage falling from 50 to 10 across the radius of 10: the mid box's
				// near face is 3 away, so 50 − 40 × 0.3 = 38.
				Assert.Equal(new[] { 38 }, mid.Damage);    // 0.3 of the radius away: 0.3 of the way down
				Assert.Empty(far.Damage);
				EngineHost.Run(0.8f);   // past its 0.5 s and the target's 1 s guard: no second blow
				Assert.Single(near.Damage);
				Assert.True(explosion.gameObject.activeSelf);   // the fire burns 2 s

				// 0.7 + 0.8 + 0.6 = 2.1 s since the blast, just past the fire's 2 s.
				EngineHost.Run(0.6f);
				Assert.False(explosion.gameObject.activeSelf);
				Assert.Empty(EngineHost.Exceptions);
			}
			finally { BCR_TPS_Manager.s_instance = null; }
		}

		[Fact]
		public void BreakPartsSoundOnHardHitsAndPassTheirImpactAndTheBrokenScreenBlowsApartInThreeBlastsWhilePaused()
		{
			Launch();
			Dummy wall = Target(0f);
			BCR_TPS_BreakParts part = new GameObject("Part").AddComponent<BCR_TPS_BreakParts>();
			part.m_dropCueId = "se";
			part.m_impact = 7;
			// A relative speed of 1 stays silent and a speed of 3 sounds. Each hit passes the
			// part's impact of 7, whether it sounds or not.
			part.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(1f, 0f, 0f), collider = wall.collider });
			Assert.False(AudioController.IsPlaying("se"));
			part.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0f, 3f, 0f), collider = wall.collider });
			Assert.True(AudioController.IsPlaying("se"));
			Assert.Equal(new[] { 7, 7 }, wall.Impact);

			GameObject screen = new GameObject("BreakScreen");
			Rigidbody shard = new GameObject("Shard").AddComponent<Rigidbody>();
			shard.transform.parent = screen.transform;
			shard.isKinematic = true;
			BCR_TPS_BreakScreen breakScreen = screen.AddComponent<BCR_TPS_BreakScreen>();
			// Game time is paused, yet the blasts below still come on real time.
			BCR_TPS_Time.Pose(true);
			try
			{
				breakScreen.Break();
				Assert.False(shard.isKinematic);
				// blasts 100 behind the screen, of radius 1000, 3000, 8000, 0.2 s of real time apart
				float[] expected = { 4500f, 4500f + 5000f * (1f - 100f / 3000f), 4500f + 5000f * (1f - 100f / 3000f) + 5000f * (1f - 100f / 8000f) };
				foreach (float z in expected)
				{
					EngineHost.Step(0.25f);
					Assert.Equal(z, shard.velocity.z, 1);
				}
				// After the third blast no more come, so the speed stays where it is.
				EngineHost.Step(0.25f);
				Assert.Equal(expected[2], shard.velocity.z, 1);
				Assert.Equal(0f, shard.velocity.y);   // the paused game adds no fall
			}
			finally { BCR_TPS_Time.Initialize(); }
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void InSlowMotionAnEffectAnimationAndParticleRunInRealTimeAndTheObserverHidesTheEffectWhenItEnds()
		{
			Launch();
			// At half speed, an object that ignores the time scale must run twice as fast to keep
			// real time.
			BCR_TPS_Time.SetTimeScale(0.5f);
			try
			{
				GameObject flash = new GameObject("Flash");
				Animation anim = flash.AddComponent<Animation>();
				anim.clip = new AnimationClip { name = "flash", length = 1f };
				flash.AddComponent<BCR_TPS_IgnoreTimeScaleAnimation>();
				flash.AddComponent<BCR_TPS_AnimationObserver>();   // Deactive when the animation ends
				GameObject slow = new GameObject("Slow");           // the same animation at game speed
				Animation slowAnim = slow.AddComponent<Animation>();
				slowAnim.clip = new AnimationClip { name = "flash", length = 1f };
				slow.AddComponent<BCR_TPS_AnimationObserver>();
				ParticleSystem sparks = new GameObject("Sparks").AddComponent<ParticleSystem>();
				sparks.gameObject.AddComponent<BCR_TPS_IgnoreTimeScaleParticle>();
				anim.Play(PlayMode.StopAll);
				slowAnim.Play(PlayMode.StopAll);

				EngineHost.Step(0.5f);
				// 2 is 1 / 0.5, so the 1 s clip takes 1 s of real time.
				Assert.Equal(2f, anim["flash"].speed);
				Assert.Equal(2f, sparks.playbackSpeed);
				Assert.True(flash.activeSelf);
				EngineHost.Step(0.6f);   // 1.1 s of real time, 0.55 s of game time
				Assert.False(flash.activeSelf);
				Assert.True(slow.activeSelf);
				// By now 2.3 s of real time is 1.15 s of game time, past the slow clip's 1 s.
				EngineHost.Run(1.2f);
				Assert.False(slow.activeSelf);
			}
			finally { BCR_TPS_Time.Initialize(); }
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TweenMovesAndTurnsWithItsEasingAndEndsAndOnRealTimeItMovesWhileTheGameIsPaused()
		{
			Launch();
			BCR_TPS_Tween tween = new GameObject("Tween").AddComponent<BCR_TPS_Tween>();
			tween.MoveToTime(new Vector3(10f, 0f, 0f), 1f, BCR_TPS_Tween.Interpolation.EaseIn2, Space.World);
			// At 90 degrees per second, the 90 degree turn takes 1 s, the same as the move.
			tween.TurnToSpeed(Quaternion.Euler(0f, 90f, 0f), 90f, BCR_TPS_Tween.Interpolation.Liner);
			EngineHost.Step(0.5f);
			// EaseIn2 at half time gives 10 × 0.5² = 2.5.
			Assert.Equal(2.5f, tween.transform.position.x, 3);   // eased in: a quarter of the way at half time
			Assert.Equal(45f, tween.transform.eulerAngles.y, 1);
			Assert.False(tween.IsEnd());
			// Stepping past 1 s ends the move exactly at the target, without overshooting it.
			EngineHost.Step(0.6f);
			Assert.Equal(10f, tween.transform.position.x, 3);
			Assert.Equal(90f, tween.transform.eulerAngles.y, 1);
			Assert.True(tween.IsEnd());

			BCR_TPS_Time.Pose(true);
			try
			{
				tween.MoveToTime(Vector3.zero, 1f, BCR_TPS_Tween.Interpolation.Liner, Space.World);
				EngineHost.Step(0.5f);
				Assert.Equal(10f, tween.transform.position.x, 3);   // game time stands still
				tween.SetDeltaTimeFunc(BCR_TPS_Time.GetRealDeltaTime);
				EngineHost.Step(0.5f);
				// With real delta time the tween moves while paused: half of 1 s takes it halfway
				// from 10 to 0.
				Assert.Equal(5f, tween.transform.position.x, 3);
			}
			finally { BCR_TPS_Time.Initialize(); }
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
