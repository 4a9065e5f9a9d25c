/*
 * Builds a panel root layout and the prefab buttons by hand, without scenes, to check their
 * transitions and state animations. Child creates each component on its own GameObject under a
 * parent. Inspector.Set fills the serialized fields the layout expects, because the layout reads
 * them on its first frame. UICamera.Notify delivers the touch events that the buttons react to.
 */
using BCR.Panel.RootLayout;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class UiKitPanelTests
	{
		/// <summary>
		/// The child is parented before the component is added, so the component's own lifecycle
		/// sees the child already in the hierarchy.
		/// </summary>
		private static T Child<T>(GameObject parent, string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go.AddComponent<T>();
		}

		[Fact]
		public void PanelLayoutSwitchesPanelsAfterTheirInAndOutAnimations()
		{
			World.Launch();
			GameObject root = new GameObject("PanelRoot");
			BCR_PanelRootLayout layout = root.AddComponent<BCR_PanelRootLayout>();
			BCR_StatusRootLayout status = Child<BCR_StatusRootLayout>(root, "Status");
			// Inspector.Set writes named serialized fields the way the editor would. The first
			// frame only finds its status, button, scroll and view references if they are set
			// before it runs.
			Inspector.Set(status, "m_panel_user", Child<BCR_StatusRootBase>(root, "User"));
			Inspector.Set(layout, "m_layout_status", status);
			Inspector.Set(layout, "m_layout_button", Child<BCR_ButtonRootLayout>(root, "Buttons"));
			Inspector.Set(layout, "m_panel_scroll", Child<UIScrollView>(root, "Scroll"));
			Inspector.Set(layout, "m_view", new GameObject("View"));
			BCR_PanelRootBase top = Child<BCR_PanelRootBase>(root, "Top");
			BCR_PanelRootBase tps = Child<BCR_PanelRootBase>(root, "TPS");
			Inspector.Set(layout, "m_panel_top", top);
			Inspector.Set(layout, "m_panel_tps", tps);
			// The field names double as object names. The remaining panel slots are filled so that
			// the layout has every panel it may switch between.
			foreach (string panel in new[] { "m_panel_gvg", "m_panel_matching", "m_panel_division", "m_panel_option" })
				Inspector.Set(layout, panel, Child<BCR_PanelRootBase>(root, panel));

			// The first frame initialises the layout. It starts on TOP, with only the top panel
			// active.
			EngineHost.Step(1f / 30f);
			Assert.Equal(LAYOUT_TYPE.TOP, layout.TYPE);
			Assert.True(top.gameObject.activeSelf);
			Assert.False(tps.gameObject.activeSelf);

			// LoadPanel only starts the transition. TYPE stays TOP until the out and in animations
			// finish, and 0.15 s in, the TPS panel is still sliding in from the positive x side.
			layout.LoadPanel(LAYOUT_TYPE.TPS);
			Assert.True(layout.IsAnimation());
			EngineHost.Run(0.15f, 1f / 30f);
			Assert.Equal(LAYOUT_TYPE.TOP, layout.TYPE);
			Assert.True(tps.transform.localPosition.x > 0f);

			// After 0.45 s in total, the animation is over and TYPE has switched to TPS. BACK
			// remembers TOP, and the old panel is deactivated with the new one at rest at x = 0.
			EngineHost.Run(0.3f, 1f / 30f);
			Assert.False(layout.IsAnimation());
			Assert.Equal(LAYOUT_TYPE.TPS, layout.TYPE);
			Assert.Equal(LAYOUT_TYPE.TOP, layout.BACK);
			Assert.False(top.gameObject.activeSelf);
			Assert.True(tps.gameObject.activeSelf);
			Assert.Equal(0f, tps.transform.localPosition.x);
		}

		[Fact]
		public void PrefabButtonsPlayTheirStateAnimationsAndCallTheirHandler()
		{
			World.Launch();
			GameObject push = new GameObject("Push");
			Animation pushAnimation = push.AddComponent<Animation>();
			BCR_Prefab_PushButton pushButton = push.AddComponent<BCR_Prefab_PushButton>();
			int clicks = 0;
			pushButton.onClickCall = new EventDelegate(() => clicks++);

			// Pressing the push button plays GP01, and the click plays GP02 and invokes
			// onClickCall exactly once.
			UICamera.Notify(push, "OnPress", true);
			Assert.True(pushAnimation.IsPlaying("GP01"));
			UICamera.Notify(push, "OnClick", null);
			Assert.True(pushAnimation.IsPlaying("GP02"));
			Assert.Equal(1, clicks);

			GameObject toggle = new GameObject("Switch");
			Animation switchAnimation = toggle.AddComponent<Animation>();
			toggle.AddComponent<BCR_Prefab_SwitchButton>();
			// The switch button alternates between two states. The first click plays GP02, and the
			// second plays GP01R to go back.
			UICamera.Notify(toggle, "OnClick", null);
			Assert.True(switchAnimation.IsPlaying("GP02"));
			UICamera.Notify(toggle, "OnClick", null);
			Assert.True(switchAnimation.IsPlaying("GP01R"));

			GameObject locked = new GameObject("Locked");
			Animation lockedAnimation = locked.AddComponent<Animation>();
			// Forcing the private state to LOCK makes a press play GP03 instead of the normal
			// press animation.
			Inspector.Set(locked.AddComponent<BCR_Prefab_ToggleButton>(), "m_state", BCR_ButtonPrefabBase.STATE.LOCK);
			UICamera.Notify(locked, "OnPress", true);
			Assert.True(lockedAnimation.IsPlaying("GP03"));

			GameObject hold = new GameObject("Hold");
			Animation holdAnimation = hold.AddComponent<Animation>();
			// The hold popup shows POPUP_N while it is held and plays POPUP_R when it is released.
			hold.AddComponent<BCR_Prefab_HoldPopup>();
			UICamera.Notify(hold, "OnPress", true);
			Assert.True(holdAnimation.IsPlaying("POPUP_N"));
			UICamera.Notify(hold, "OnPress", false);
			Assert.True(holdAnimation.IsPlaying("POPUP_R"));
		}
	}
}
