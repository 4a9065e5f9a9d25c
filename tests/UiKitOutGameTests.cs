/*
 * Plays the out-game from the title screen through the host's step script and checks the popups,
 * menu and panel state it ends in. Most tests start with MenuOutGameTests.FromTitle, then send
 * messages to named scene objects, click, drag and wait. Messages collects the text of every
 * system-message popup still in the scene, so an empty result means all of them were closed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The BCR out-game's popups, its menu and its input, through the host's steps from the title.</summary>
	public class UiKitOutGameTests
	{
		/// <summary>
		/// FindObjectsOfType only returns active objects, so closed or destroyed popups drop out of
		/// the list.
		/// </summary>
		private static string[] Messages()
		{
			return Object.FindObjectsOfType<BCR_Popup_SystemMessage>().Select(p => p.m_message.text).ToArray();
		}

		[Fact]
		public void EachPanelsPopupShowsItsMessageAndItsButtonClosesIt()
		{
			// The gold store popup is opened and dismissed with OK, so only the messages from the
			// TPS arms entry and the GvG skill entry should remain open.
			int exit = MenuOutGameTests.FromTitle("send", "Title", "OnButtonMyPage", "wait", "2", "send", "Status/User", "OpenPopup_GoldStore", "click", "OK",
				"click", "ButtonTPS", "wait", "1", "click", "A0/Arms(Clone)", "send", "OutGame/TPS", "LoadPanel_GvG", "wait", "1", "click", "Skills/Skill(Clone)");
			Assert.True(exit == 0, string.Join("\n", EngineHost.Exceptions));
			Assert.Equal(new[] { "未実装機能 : SET_EQUIPMENT", "未実装機能 : SKILL_SET" }, Messages());
		}

		[Fact]
		public void AFastDragMovesTheMenuToThatSideASlowerOneOpensItAndItsStoreClosesThePopups()
		{
			// A 60 px horizontal drag on the status menu counts as a fast swipe. It moves the menu
			// to the right side without opening its panel.
			int exit = MenuOutGameTests.FromTitle("send", "Title", "OnButtonMyPage", "wait", "2", "send", "Status/User", "OpenPopup_MyStatus",
				"drag", "StatusMenu", "60", "0", "wait", "1");
			Assert.True(exit == 0, string.Join("\n", EngineHost.Exceptions));
			BCR_MenuRootLayout menu = Object.FindObjectOfType<BCR_MenuRootLayout>();
			Assert.Equal(BCR.Menu.RootLayout.LAYOUT_TYPE.RIGHT_MENU, menu.TYPE);
			Assert.Equal(UIAnchor.Side.BottomRight, menu.GetComponent<UIAnchor>().side);
			Assert.Null(GameObject.Find("Menu/Panel"));

			// A shorter 30 px drag in the same session opens the menu panel instead, and that
			// leaves one system-message popup open.
			Assert.Equal(0, Host.Program.Steps("drag", "StatusMenu", "30", "0", "wait", "1"));
			Assert.NotNull(GameObject.Find("Menu/Panel"));
			Assert.Single(Messages());
			// Clicking Store in the menu panel closes that popup and the panel itself.
			Assert.Equal(0, Host.Program.Steps("click", "Menu/Panel/Store", "wait", "1"));
			Assert.Empty(Messages());
			Assert.Null(GameObject.Find("Menu/Panel"));
		}

		[Fact]
		public void MyPagePressedBeforeTheLoginEndsShowsTheStatusPanelWithoutTheUser()
		{
			World.Fresh(false);
			// The script taps through the boot screen and, after one second, sends the My Page
			// request before login has finished. The out-game still loads, but the user's rank
			// label stays empty.
			int exit = Host.Program.Main(new[] { "Boot", "wait", "0.5", "tap", "wait", "1", "send", "Title", "OnButtonMyPage", "wait", "2" });
			Assert.True(exit == 0, string.Join("\n", EngineHost.Exceptions));
			Assert.Equal("OutGame", Application.loadedLevelName);
			// An empty rank text is the sign that no user data reached the status panel.
			Assert.Equal(string.Empty, GameObject.Find("Status/User/Rank").GetComponent<UILabel>().text);
		}

		[Fact]
		public void APanelButtonPressedWhileTheSceneFadesOutIsIgnored()
		{
			// LoadScene_Title starts the fade out to the title, and the TPS button is clicked
			// during that fade.
			int exit = MenuOutGameTests.FromTitle("send", "Title", "OnButtonMyPage", "wait", "2", "send", "OutGame/MyPage", "LoadScene_Title", "click", "ButtonTPS");
			Assert.True(exit == 0, string.Join("\n", EngineHost.Exceptions));
			BCR_PanelRootLayout layout = Object.FindObjectOfType<BCR_PanelRootLayout>();
			Assert.Equal(BCR.Panel.RootLayout.LAYOUT_TYPE.TOP, layout.TYPE);
			Assert.False(layout.transform.Find("TPS").gameObject.activeSelf);
			// RunUntil steps frames for up to 20 real seconds, which confirms the fade still
			// completes into the title scene.
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "Title"));
		}
	}
}
