/*
 * Tests for the start of the game: a second title button during a scene change is ignored, a boot
 * tap before the start delay does nothing, a failed login request ends the login, and scene loads
 * fade with input held off.
 */
using OBMEREX.Network;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		/// <summary>
		/// Taps the centre of the screen.
		/// </summary>
		private static void Tap() { Input.Tap(new Vector2(Screen.width / 2, Screen.height / 2)); }

		[Fact]
		public void ASecondTitleButtonWhileTheSceneChangesIsIgnored()
		{
			// MyPage is pressed and then TPS before the change ends; only the first counts, so the
			// game lands in OutGame coming from Title.
			Assert.Equal(0, MenuOutGameTests.FromTitle("send", "Title", "OnButtonMyPage", "send", "Title", "OnButtonTPS", "wait", "2"));
			Assert.Equal("OutGame", Application.loadedLevelName);
			Assert.Equal(BCR_SceneManager.SCENE_ID.TITLE, OBMEREX_SingletonMonoBehaviour<BCR_SceneManager>.Instance.GetPreSceneId());
		}

		[Fact]
		public void BootIgnoresATapBeforeItsStartDelay()
		{
			World.Launch();
			Tap();
			// One second is still short of the boot's start delay, so the tap leaves the game on
			// Boot.
			EngineHost.Run(1f);

			Assert.Equal("Boot", Application.loadedLevelName);
		}

		[Fact]
		public void FailedRequestReachesTheErrorCallbackAndEndsTheLogin()
		{
			World.Launch();
			EngineHost.Step(1f / 30f);
			// With the virtual server off, the login request fails.
			VirtualServer.SetVirtualServer(false);

			World.Login.RequestLogin();
			Assert.True(World.Login.IsLoggingIn());

			Assert.True(World.RunUntil(() => !World.Login.IsLoggingIn()));
			Assert.False(World.Login.IsLoggedIn());
		}

		[Fact]
		public void SceneManagerFadesOutBeforeLoadingAndKeepsInputOffUntilTheFadeIn()
		{
			World.Launch();
			EngineHost.Run(0.5f);
			UISprite fade = World.MainSystem.transform.Find("Fade/Sprite").GetComponent<UISprite>();
			UICamera camera = World.MainSystem.GetComponentInChildren<UICamera>();

			OBMEREX_SingletonMonoBehaviour<BCR_SceneManager>.Instance.LoadLevel(BCR_SceneManager.SCENE_ID.TITLE, BCR_SceneManager.SCENE_ANIM_TYPE.FADE);
			// Input is off (mask 0) from the moment the load starts.
			Assert.Equal(0, (int)camera.eventReceiverMask);

			float alphaAtLoad = -1f;
			Assert.True(World.RunUntil(() =>
			{
				if (Application.loadedLevelName == "Title") alphaAtLoad = fade.alpha;
				return alphaAtLoad >= 0f;
			}));
			// The Title scene loads only once the fade is fully opaque, and input stays off at
			// that point.
			Assert.Equal(1f, alphaAtLoad);
			Assert.Equal(0, (int)camera.eventReceiverMask);

			Assert.True(World.RunUntil(() => (int)camera.eventReceiverMask != 0));
			// The mask is restored to everything (-1) only once the fade has cleared and its
			// object is hidden.
			Assert.Equal(-1, (int)camera.eventReceiverMask);
			Assert.True(World.MainSystem.IsEndFade());
			Assert.Equal(0f, fade.alpha);
			Assert.False(fade.transform.parent.gameObject.activeSelf);
		}
	}
}
