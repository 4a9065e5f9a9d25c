/*
 * Runs the host program from a reset world through boot, a tap and the title's login, then checks
 * which panel the OutGame scene's root layout shows. One test opens My Page, checks the user's
 * status labels and switches to the TPS panel. The other enters the GvG scene and loads OutGame
 * again, which must open on the GvG panel. Both tests start through FromTitle.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuOutGameTests
	{
		/// <summary>Through the host: Boot, a tap, the title's login through the virtual server, then the player's further steps.</summary>
		internal static int FromTitle(params string[] steps)
		{
			World.Fresh(false);
			// The caller's steps are appended to a fixed boot prefix, so FromTitle("send",
			// "Title", "OnButtonMyPage") runs Boot, wait 0.5, tap, wait 5, then the send; the
			// host's exit code is returned.
			return Host.Program.Main(new[] { "Boot", "wait", "0.5", "tap", "wait", "5" }.Concat(steps).ToArray());
		}

		[Fact]
		public void MyPageShowsTheLoggedInUsersStatusAndItsTpsButtonSwitchesThePanel()
		{
			int exit = FromTitle("send", "Title", "OnButtonMyPage", "wait", "2", "click", "ButtonTPS", "wait", "1");
			// The engine's exceptions become the failure message, so a non-zero exit shows what
			// was thrown.
			Assert.True(exit == 0, string.Join("\n", EngineHost.Exceptions));
			Assert.Equal("OutGame", Application.loadedLevelName);
			// The expected name is read from the virtual server's record for the logged-in user;
			// the other four labels must match their fixed strings exactly, leading spaces
			// included.
			BCR.Network.Task.UserStatus status = BCR_NetworkVirtualServerDatabase.Instance.GetUserData(World.Login.GetUserId()).status;
			Transform user = GameObject.Find("Status/User").transform;
			Assert.Equal(new[] { status.name, "  1", "    1,000", "      500", "5" },
				new[] { "Name", "Rank", "Cash", "Gold", "Ticket" }.Select(n => user.Find(n).GetComponent<UILabel>().text));

			BCR_PanelRootLayout layout = Object.FindObjectOfType<BCR_PanelRootLayout>();
			Assert.Equal(BCR.Panel.RootLayout.LAYOUT_TYPE.TPS, layout.TYPE);
			Assert.False(layout.transform.Find("MyPage").gameObject.activeSelf);
			Assert.True(layout.transform.Find("TPS").gameObject.activeSelf);
		}

		[Fact]
		public void BackFromTheGvGSceneTheOutGameOpensOnTheGvGPanel()
		{
			Assert.Equal(0, FromTitle("send", "Title", "OnButtonGvG", "wait", "2"));
			// OutGame is loaded directly through the scene manager instead of through a host step.
			OBMEREX_SingletonMonoBehaviour<BCR_SceneManager>.Instance.LoadScene_OUTGAME();
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "OutGame"));
			// Runs one second at 1/30 s per frame so the layout settles before it is checked.
			EngineHost.Run(1f, 1f / 30f);
			BCR_PanelRootLayout layout = Object.FindObjectOfType<BCR_PanelRootLayout>();
			Assert.Equal(BCR.Panel.RootLayout.LAYOUT_TYPE.GVG, layout.TYPE);
			Assert.True(layout.transform.Find("GvG").gameObject.activeSelf);
			Assert.False(layout.transform.Find("MyPage").gameObject.activeSelf);
		}
	}
}
