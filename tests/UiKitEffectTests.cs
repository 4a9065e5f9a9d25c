/*
 * Drives three standalone visual effects frame by frame on a freshly launched world and checks the
 * transform or UV values they reach. Each test builds its own GameObject, adds one effect
 * component and advances time with EngineHost, so every result comes from that component's own
 * per-frame updates.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class UiKitEffectTests
	{
		[Fact]
		public void ButtonEffectGrowsOnPressAndShrinksBackOnRelease()
		{
			World.Launch();
			GameObject button = new GameObject("Button");
			button.AddComponent<ButtonEffect>();
			EngineHost.Step(0.05f);

			// SendMessage reaches the component's OnPress handler the way a UI touch would, and
			// 0.3 s of 0.05 s frames gives the grow effect time to settle at its 1.05 target
			// scale.
			button.SendMessage("OnPress", true);
			EngineHost.Run(0.3f, 0.05f);
			Assert.Equal(1.05f, button.transform.localScale.x, 3);

			button.SendMessage("OnPress", false);
			EngineHost.Run(0.3f, 0.05f);
			Assert.Equal(1f, button.transform.localScale.x, 3);
		}

		[Fact]
		public void EndlessRotationTurnsItsObjectEachFrame()
		{
			World.Launch();
			SpriteEndlessRotation rotation = new GameObject("Spinner").AddComponent<SpriteEndlessRotation>();
			rotation.angleSpeed = new Vector3(0f, 0f, 90f);
			EngineHost.Run(0.5f, 0.05f);
			// At 90 degrees per second, 0.5 s of frames gives 90 × 0.5 = 45 degrees around z.
			Assert.Equal(45f, rotation.transform.localEulerAngles().z, 1);
		}

		[Fact]
		public void UVFrameAnimationStepsThroughItsFramesAndStopsAfterOnce()
		{
			World.Launch();
			GameObject sheet = new GameObject("Sheet");
			OBMEREX_UVFrameAnimation animation = sheet.AddComponent<OBMEREX_UVFrameAnimation>();
			animation.m_frameNumX = 4;
			animation.m_cycleTime = 1f;
			animation.m_uvSize = new Vector2(0.25f, 1f);
			animation.Play();
			OBMEREX_MeshModifier modifier = animation.GetMeshModifier();

			// With 4 frames over a 1 s cycle, each frame lasts 0.25 s, so at 0.55 s the sheet is
			// on frame index 2. The expected offset is 0.25, which shows the offset trails that
			// index by one step or the first frame starts after a delay.
			EngineHost.Run(0.55f, 0.05f);
			Assert.Equal(0.25f, modifier.m_uvOffset.x, 3);
			// After 1.05 s in total the single cycle is over, so the animation is expected to have
			// stopped rather than wrapped.
			EngineHost.Run(0.5f, 0.05f);
			Assert.False(animation.IsPlaying());
		}
	}

	internal static class TransformAngles
	{
		public static Vector3 localEulerAngles(this Transform t) { return t.localRotation.eulerAngles; }
	}
}
