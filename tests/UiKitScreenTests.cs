/*
 * Checks how ViewPortAspect fits a fixed aspect into screens of other shapes by reading the camera
 * rect after one frame. ViewportFor sets the screen size, launches a world with the component and
 * always restores 640×1136 afterwards, so the other tests keep the default size.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class UiKitScreenTests
	{
		/// <summary>
		/// The finally block restores the screen even when the frame throws.
		/// </summary>
		private static Rect ViewportFor(int width, int height)
		{
			World.Launch();
			Screen.width = width;
			Screen.height = height;
			try
			{
				GameObject go = new GameObject("Camera");
				Camera camera = go.AddComponent<Camera>();
				go.AddComponent<ViewPortAspect>();
				EngineHost.Step(1f / 30f);
				return camera.rect;
			}
			finally
			{
				Screen.width = 640;
				Screen.height = 1136;
			}
		}

		[Fact]
		public void ViewPortAspectLetterboxesATallScreenAndPillarboxesAWideOne()
		{
			Rect tall = ViewportFor(640, 1136);
			Assert.Equal(0f, tall.x, 3);
			Assert.Equal(1f, tall.width, 3);
			// The fixed aspect is 640:960. On a 640×1136 screen, (640/1136) / (640/960) ≈ 0.845 of
			// the height is used, centred with about 0.077 above and below.
			Assert.Equal((640f / 1136f) / (640f / 960f), tall.height, 3);
			Assert.Equal((1f - tall.height) / 2f, tall.y, 3);

			Rect wide = ViewportFor(1280, 960);
			// A 1280×960 screen is wider than 2:3. It needs (640/960) / (1280/960) = 0.5 of the
			// width, centred at x = 0.25.
			Assert.Equal(0.5f, wide.width, 3);
			Assert.Equal(0.25f, wide.x, 3);
			Assert.Equal(1f, wide.height, 3);
		}

	}
}
