/*
 * Opens system-message popups directly through the popup factory singleton after reaching My Page,
 * and checks how the stack flag works. Popups that stack pile up. One opened with stack set to
 * false removes those below it once a frame has run.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class UiKitPopupTests
	{
		[Fact]
		public void APopupThatDoesNotStackClosesTheOnesBelow()
		{
			Assert.Equal(0, MenuOutGameTests.FromTitle("send", "Title", "OnButtonMyPage", "wait", "2"));
			OBMEREX_PopupFactory factory = OBMEREX_PopupFactory.Instance;
			GameObject prefab = (GameObject)Resources.Load("Prefabs/Popup/BCR_Popup_SystemMessage");

			// The first popup's controller is kept so that its destruction can be checked later,
			// using Unity's overloaded null comparison.
			OBMEREX_Popup first = factory.Open(new OBMEREX_Popup(prefab));
			OBMEREX_PopupController firstWindow = first.controller;
			factory.Open(new OBMEREX_Popup(prefab));
			EngineHost.Step(1f / 30f);
			Assert.Equal(2, Object.FindObjectsOfType<BCR_Popup_SystemMessage>().Length);

			OBMEREX_Popup alone = new OBMEREX_Popup(prefab);
			// Setting stack to false before Open is what makes the factory close the earlier
			// popups. Only the new one remains after the next frame.
			alone.stack = false;
			factory.Open(alone);
			EngineHost.Step(1f / 30f);
			Assert.True(firstWindow == null);
			Assert.Single(Object.FindObjectsOfType<BCR_Popup_SystemMessage>());
		}
	}
}
