using UnityEngine;
using Xunit;
using Gauges = System.Collections.Generic.List<BlowGaugeOther.eGaugeType>;

namespace Tests
{
	public class MissionBattleUiTests
	{
		private const string Ring = "BlowButton/HitTimerRing/";

		/// <summary>The fighting part of the battle's UI root (the TPS system scene's layout), as BCR_TPS_UI hands it to UIBattleFighting.</summary>
		private static UIBattleFighting Fighting(Gauges taps)
		{
			World.Resident();
			GameObject ui = Object.Instantiate(Resources.Load<GameObject>("Scenes/TPSSystem").transform.Find("UI/UIRoot").gameObject);
			// Instantiate names the copy "UIRoot(Clone)", and the tests find their objects by
			// paths that start with "UIRoot/".
			ui.name = "UIRoot";
			UIBattleFighting fighting = new UIBattleFighting(ui.transform.Find("UiBattle_Fighting").gameObject);
			fighting.ButtonClickHandler += (button, gauge) => taps.Add(gauge);
			return fighting;
		}

		/// <summary>Frames as the battle scene runs them: BCR_TPS_UI updates the fighting UI from its own Update.</summary>
		private static void Frames(UIBattleFighting fighting, System.Func<bool> until)
		{
			// At most 300 frames of 1/30 s, which is 10 s of game time, so a condition that never
			// holds ends the loop instead of hanging; the caller's assertions then fail.
			for (int i = 0; i < 300 && !until(); i++)
			{
				EngineHost.Step(1f / 30f);
				fighting.Update();
			}
		}

		private static float TimerMark()
		{
			return GameObject.Find("UIRoot/UiBattle_Fighting/" + Ring + "HitTimming_RotateCenter").transform.localEulerAngles.z;
		}

		[Fact]
		public void BlowTappedWhileTheTimerCrossesTheRedGaugeIsARedBlowAndTheButtonPlaysOut()
		{
			Gauges taps = new Gauges();
			UIBattleFighting fighting = Fighting(taps);
			fighting.StartFighting(3f);
			// three yellow gauges and a red one: the first of each kind is the scene's ring, the others its copies
			Assert.Equal(6, GameObject.Find("UIRoot/UiBattle_Fighting/" + Ring + "BlowRingBlue").transform.parent.childCount);

			// the mark turns from 60° to 360°; the red gauge lies at 342°-360°
			Frames(fighting, () => { float z = TimerMark(); return z > 0f && z < 17f; });
			MissionScene.Tap(GameObject.Find("UIRoot/UiBattle_Fighting"), "BlowButton/BlowButton_btn");
			// One more frame, as the battle scene would run it, before the handler's list is
			// checked.
			fighting.Update();

			Assert.Equal(new[] { BlowGaugeOther.eGaugeType.RED }, taps);
			// After the red blow the button plays out until the UI goes inactive; the single entry
			// shows no second blow was reported meanwhile.
			Frames(fighting, () => !fighting.UIActive);
			Assert.False(fighting.UIActive);
			Assert.Single(taps);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void WhenTheBlowTimerRunsOutThePlayerGetsAPlainBlowOnce()
		{
			Gauges taps = new Gauges();
			UIBattleFighting fighting = Fighting(taps);
			fighting.StartFighting(1f);

			Frames(fighting, () => taps.Count > 0);
			Assert.Equal(new[] { BlowGaugeOther.eGaugeType.NON }, taps);
			// A condition that never holds runs all 300 frames, so a second plain blow would have
			// time to show up.
			Frames(fighting, () => false);
			Assert.Single(taps);
		}

		[Fact]
		public void EnemyHpBarDrainsToTheNewHpOverTime()
		{
			UIBattleFighting fighting = Fighting(new Gauges());
			UISprite bar = GameObject.Find("UIRoot/UiBattle_Fighting/EnemyHp/EnemyLifeGaugeOn").GetComponent<UISprite>();
			fighting.SetEnemyHp(1f);
			// The first call puts the bar at full. The second, with false, is the one the bar
			// drains toward.
			fighting.SetEnemyHp(0.5f, false);

			EngineHost.Step(0.5f);
			fighting.UpdateHp();
			// 0.75 after 0.5 s is halfway from 1 to 0.5. One more second later the bar rests at
			// 0.5 and goes no lower.
			Assert.Equal(0.75f, bar.fillAmount, 3);
			EngineHost.Step(1f);
			fighting.UpdateHp();
			Assert.Equal(0.5f, bar.fillAmount, 3);
		}
	}
}
