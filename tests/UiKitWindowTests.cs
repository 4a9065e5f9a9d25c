/*
 * Checks the resident popup-window managers and the dialog from GlobalDataManager, in the scene
 * brought up by World.Resident. Windows open from the general popup prefab. A button click reports
 * the button's name and closes the window unless auto-close is off, and closing always goes
 * through the manager's close callback. The dialog ignores input until its wait has passed and
 * then hands the choice to an iterator callback.
 */
using System.Collections;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class UiKitWindowTests
	{
		/// <summary>
		/// Every test loads a fresh reference to the same prefab through Resources.Load.
		/// </summary>
		private static GameObject PopupPrefab() { return (GameObject)Resources.Load("Common/Prefabs/PopupWindowGeneral"); }

		[Fact]
		public void EvacPopupOpensFromItsPrefabAnswersItsButtonAndTheManagerClosesIt()
		{
			Evac_PopupWindowManager manager = World.Resident().GetComponent<Evac_PopupWindowManager>();
			// The screen collider is turned off first, so the assertions show that opening a
			// window turns it on and that it turns off again after a frame.
			ScreenColliderManager.SetCollider(false);
			string pushed = null;
			int closed = 0;

			// The push callback receives the clicked button's name, and the close callback counts
			// closes.
			Evac_PopupWindowGeneral window = (Evac_PopupWindowGeneral)manager.OpenFromPrefab(PopupPrefab(), (w, name) => pushed = name, w => closed++);
			window.SetMessageLabel("The download failed.");
			Assert.True(manager.isExistWindow);
			Assert.Equal(manager.transform, window.transform.parent);
			Assert.True(ScreenColliderManager.IsActive());
			EngineHost.Step(1f / 30f);
			Assert.False(ScreenColliderManager.IsActive());

			// The click plus one frame runs the push callback and the automatic close. The
			// destroyed window then compares equal to null.
			UICamera.Notify(window.transform.Find("ButtonOK").gameObject, "OnClick", null);
			EngineHost.Step(1f / 30f);
			Assert.Equal("ButtonOK", pushed);
			Assert.Equal(1, closed);
			Assert.True(window == null);
			Assert.False(manager.isExistWindow);

			// With enableAutoClose off, clicking OK leaves the window open. Only manager.Close
			// removes it, and that counts as the second close.
			Evac_PopupWindow kept = manager.OpenFromPrefab(PopupPrefab(), null, w => closed++);
			kept.enableAutoClose = false;
			UICamera.Notify(kept.transform.Find("ButtonOK").gameObject, "OnClick", null);
			EngineHost.Step(1f / 30f);
			Assert.True(kept != null);
			manager.Close(kept);
			EngineHost.Step(1f / 30f);
			Assert.Equal(2, closed);
			Assert.True(kept == null);
		}

		[Fact]
		public void ClosingAllWithNothingToCloseLeavesTheNextCloseWorking()
		{
			GameObject resident = World.Resident();
			Evac_PopupWindowManager manager = resident.GetComponent<Evac_PopupWindowManager>();
			Evac_PopupWindowCommunicationManager communication = resident.GetComponentInChildren<Evac_PopupWindowCommunicationManager>();
			ScreenColliderManager.SetCollider(false);

			// CloseAll and CloseOtherAll run while no windows, or only the kept window, are open.
			// Later opens and closes must still work, and both managers end empty.
			manager.CloseAll(0f);
			communication.CloseAll(0f);
			Evac_PopupWindow window = manager.OpenFromPrefab(PopupPrefab(), null, null);
			Evac_PopupWindow other = communication.OpenFromPrefab(PopupPrefab(), null, null);
			manager.CloseOtherAll(window, 0f);
			communication.CloseOtherAll(other, 0f);
			EngineHost.Step(1f / 30f);
			manager.Close(window);
			communication.Close(other);
			EngineHost.Step(1f / 30f);
			Assert.True(window == null);
			Assert.True(other == null);
			Assert.False(manager.isExistWindow);
			Assert.False(communication.isOpen);
		}

		[Fact]
		public void DialogOpensWithItsButtonsTakesTheChoiceAfterItsInputWaitAndCloses()
		{
			GlobalDataManager global = World.Resident().GetComponent<GlobalDataManager>();
			GameObject anchor = new GameObject("DialogAnchor");

			// OpenDialog places the dialog under the given anchor. With these arguments it shows
			// two buttons, and the second one's label is checked.
			DialogManager dialog = global.OpenDialog(anchor.transform, 0, 2);
			dialog.mainMessage.text = "Retry?";
			int chosen = -1;
			dialog.inputCallback = Choose;
			// The callback is a local iterator, so the dialog can run it as a coroutine; it only
			// records the chosen index.
			IEnumerator Choose(int button) { chosen = button; yield break; }
			DialogInputHandler[] buttons = dialog.GetComponentsInChildren<DialogInputHandler>();
			Assert.Equal(2, buttons.Length);
			Assert.Equal("いいえ", buttons[1].messageLabel.text);

			EngineHost.Step(1f / 30f);
			// A click within the first 0.1 s is dropped because the dialog's input wait has not
			// passed, so chosen stays −1.
			UICamera.Notify(buttons[1].gameObject, "OnClick", null);
			EngineHost.Run(0.1f, 1f / 30f);
			Assert.Equal(-1, chosen);

			EngineHost.Run(0.5f, 1f / 30f);
			// After the wait, the same click reports index 1, and the dialog destroys itself
			// within 0.3 s.
			UICamera.Notify(buttons[1].gameObject, "OnClick", null);
			EngineHost.Run(0.3f, 1f / 30f);
			Assert.Equal(1, chosen);
			Assert.True(dialog == null);
		}
	}
}
