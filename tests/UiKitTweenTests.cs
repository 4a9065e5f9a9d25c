/*
 * Drives the FTween, type-writer and sprite tween components frame by frame and checks their
 * values against their easing curves. Make launches a fresh world and adds the component to a new
 * object. Position sets up a 1 s move from 0 to 10 on x, which gives every position assertion a
 * simple scale.
 */
using CynoLor;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class UiKitTweenTests
	{
		private static T Make<T>() where T : Component
		{
			World.Launch();
			return new GameObject("Target").AddComponent<T>();
		}

		private static FTweenPosition Position(FTWEENTYPE type)
		{
			FTweenPosition tween = Make<FTweenPosition>();
			tween.from = Vector3.zero;
			tween.to = new Vector3(10f, 0f, 0f);
			tween.duration = 1f;
			tween.tweenType = type;
			return tween;
		}

		[Fact]
		public void FTweenMovesFromStartToEndWithItsEasingAndCallsItsFinishCallbackOnce()
		{
			FTweenPosition linear = Position(FTWEENTYPE.LINEAR);
			int finished = 0;
			// onFinished is counted to prove it fires once, even though frames keep running for
			// another 0.5 s after the end.
			linear.onFinished = t => finished++;
			linear.Play();
			EngineHost.Run(0.5f, 0.05f);
			Assert.Equal(5f, linear.localPosition.x, 2);
			EngineHost.Run(1f, 0.05f);
			Assert.Equal(10f, linear.localPosition.x, 3);
			Assert.Equal(1, finished);
			Assert.False(linear.isPlaying);

			FTweenPosition eased = Position(FTWEENTYPE.EASEOUT_QUAD);
			eased.Play();
			EngineHost.Run(0.5f, 0.05f);
			// An ease-out quad at half time gives 1 − (1 − 0.5)² = 0.75, so the position is 7.5.
			Assert.Equal(7.5f, eased.localPosition.x, 2);
		}

		[Fact]
		public void FTweenWaitsItsDelayAndRunsReversePingPongAndLoop()
		{
			FTweenPosition tween = Position(FTWEENTYPE.LINEAR);
			// REVERSE with a 0.5 s delay holds at 0 through 0.45 s. At 1.0 s the tween is 0.5 s
			// into its run, and a reversed run of a linear curve is also at 5 there.
			tween.Play(FTWEENSTYLE.REVERSE, 0.5f);
			EngineHost.Run(0.45f, 0.05f);
			Assert.Equal(0f, tween.localPosition.x);
			EngineHost.Run(0.55f, 0.05f);
			Assert.Equal(5f, tween.localPosition.x, 2);

			FTweenPosition pingpong = Position(FTWEENTYPE.LINEAR);
			int loops = 0;
			pingpong.loop = true;
			pingpong.onLooped = t => loops++;
			// In PINGPONG the outbound leg is expected to reach 10 at 0.5 s. By 1.25 s one loop
			// has been reported, and with loop set, the tween is still playing.
			pingpong.Play(FTWEENSTYLE.PINGPONG, 0f);
			EngineHost.Run(0.5f, 0.05f);
			Assert.Equal(10f, pingpong.localPosition.x, 2);
			EngineHost.Run(0.75f, 0.05f);
			Assert.Equal(1, loops);
			Assert.True(pingpong.isPlaying);
		}

		[Fact]
		public void TypeWriterTypesTheLabelOutOverTime()
		{
			FNGUITypeWriter writer = Make<FNGUITypeWriter>();
			UILabel label = writer.gameObject.AddComponent<UILabel>();
			Inspector.Set(writer, "label", label);
			label.text = "ABCD";

			// Play clears the text and then types one character every 0.1 s. After 0.25 s two
			// characters, "AB", are shown.
			writer.Play(0.1f);
			Assert.Equal(string.Empty, label.text);
			EngineHost.Run(0.25f, 0.05f);
			Assert.Equal("AB", label.text);
			EngineHost.Run(1f, 0.05f);
			// StartsWith allows anything the writer appends after the full text once it has
			// finished.
			Assert.StartsWith("ABCD", label.text);
			Assert.False(writer.isPlaying);
		}

		[Fact]
		public void SpriteTweenScalesWithEaseInAndStops()
		{
			SpriteTweenRealScale tween = Make<SpriteTweenRealScale>();
			tween.autoPlay = false;
			// An ease-in quad at half time gives 0.5² = 0.25, so the scale is 1 + (3 − 1) × 0.25 =
			// 1.5. autoPlay is off so that only the explicit Play starts it.
			tween.tweenType = SpriteTween.TWEENTYPE.EASEIN_QUAD;
			tween.duration = 1f;
			tween.From = Vector3.one;
			tween.To = new Vector3(3f, 3f, 1f);
			tween.Play();
			EngineHost.Run(0.5f, 0.05f);
			Assert.Equal(1.5f, tween.transform.localScale.x, 2);
			EngineHost.Run(1f, 0.05f);
			Assert.Equal(3f, tween.transform.localScale.x, 3);
			Assert.False(tween.playing);
		}
	}
}
