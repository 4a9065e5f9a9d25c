/*
 * Tests a dialog from the CynoLor dialog manager: it is built from hand-made prefabs, opened,
 * answered and closed. The prefab helpers fill the private fields of the dialog, text and button
 * components through `Inspector.Set`. The manager is then initialized with those prefabs and
 * driven frame by frame through `Frames`. The dialog's callbacks and input event record what
 * happens, and the test checks the order open, choice, close.
 */
using System.Collections;
using CynoLor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class UiKitDialogTests
	{
		private static GameObject DialogPrefab()
		{
			GameObject prefab = new GameObject("Dialog");
			FDialog dialog = prefab.AddComponent<FDialog>();
			Inspector.Set(dialog, "canvas", prefab.AddComponent<Canvas>());
			Inspector.Set(dialog, "canvasScaler", prefab.AddComponent<CanvasScaler>());
			Inspector.Set(dialog, "canvasGroup", prefab.AddComponent<CanvasGroup>());
			GameObject window = new GameObject("Window");
			window.transform.parent = prefab.transform;
			Inspector.Set(dialog, "windowRect", window.AddComponent<RectTransform>());
			// The dialog scales its window from zero to full over 0.2 s when it opens.
			FTweenScale tween = window.AddComponent<FTweenScale>();
			tween.from = Vector3.zero;
			tween.to = Vector3.one;
			tween.duration = 0.2f;
			Inspector.Set(dialog, "inOutTween", tween);
			return prefab;
		}

		private static GameObject TextPrefab()
		{
			GameObject prefab = new GameObject("Text");
			Inspector.Set(prefab.AddComponent<FDialogText>(), "text", prefab.AddComponent<Text>());
			return prefab;
		}

		private static GameObject ButtonPrefab()
		{
			GameObject prefab = new GameObject("Button");
			FDialogButton button = prefab.AddComponent<FDialogButton>();
			Inspector.Set(button, "imageRect", prefab.AddComponent<RectTransform>());
			Inspector.Set(button, "button", prefab.AddComponent<Button>());
			Inspector.Set(button, "text", prefab.AddComponent<Text>());
			return prefab;
		}

		/// <summary>
		/// The manager is advanced by hand, with Proc and then LateProc at 1/30 s after each engine
		/// step, so its timing moves in step with the engine.
		/// </summary>
		private static void Frames(FDialogManager manager, float seconds)
		{
			for (float t = 0f; t < seconds; t += 1f / 30f)
			{
				EngineHost.Step(1f / 30f);
				manager.Proc(1f / 30f);
				manager.LateProc(1f / 30f);
			}
		}

		[Fact]
		public void DialogOpensWithItsTextAnswersWithTheChosenButtonAndCloses()
		{
			World.Launch();
			// Releasing and then creating the singleton gives the test a fresh manager that has
			// not read any prefabs yet.
			FSingletonBehaviour<FDialogManager>.Release();
			FSingletonBehaviour<FDialogManager>.Create(false);
			FDialogManager manager = FSingletonBehaviour<FDialogManager>.Instance;
			Inspector.Set(manager, "dialogPrefabs", DialogPrefab());
			Inspector.Set(manager, "textPrefabs", TextPrefab());
			Inspector.Set(manager, "buttonPrefabs", ButtonPrefab());
			// The prefabs have to be set before Initialize, which prepares the manager with them.
			manager.Initialize(2);

			FDialog dialog = manager.CallDialog();
			dialog.AddText().message = "Retry the download?";
			FDialogButton yes = dialog.AddButton();
			yes.message = "Yes";
			FDialogButton no = dialog.AddButton();
			no.message = "No";
			bool opened = false, closed = false;
			int chosen = -1;
			dialog.openCallback = () => opened = true;
			dialog.closeCallback = () => closed = true;
			dialog.inputEvent = Choose;
			// The input event is a coroutine that receives the index of the pressed button.
			IEnumerator Choose(int button) { chosen = button; yield break; }

			// 0.3 s is past the 0.2 s opening tween, so the open callback has run by now.
			Frames(manager, 0.3f);
			Assert.True(opened);
			Assert.Equal("Retry the download?", dialog.GetText(0).message);

			no.SendMessage("OnClick");
			Frames(manager, 0.4f);
			// "No" was added second, so its index is 1.
			Assert.Equal(1, chosen);
			Assert.True(closed);
			// Unity's overloaded == reports the destroyed dialog as null once it has closed.
			Assert.True(dialog == null);
		}
	}
}
