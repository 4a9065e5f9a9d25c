/*
 * Keeps a stack of dialogs cloned from a prefab, and only the top one is driven each frame.
 * CallDialog pushes and opens a new dialog. DeleteDialog pops the top one and reopens the one
 * beneath it. Initialize must run first, since it creates the stack and records the screen size
 * used as each dialog's reference resolution.
 */
namespace CynoLor
{
	using UnityEngine;
	using UnityEngine.UI;
	using System.Collections.Generic;

	public class FDialogManager : FSingletonBehaviour<FDialogManager>
	{
		[SerializeField]
		private Object dialogPrefabs = null;

		[SerializeField]
		private Object textPrefabs = null;

		[SerializeField]
		private Object buttonPrefabs = null;

		//----

		private Stack<FDialog> dialogStack;

		private Vector2 resolution = Vector2.one;

		private int dialogCapacity = 1;

		//----

		public void Initialize(int capacity)
		{
			resolution = new Vector2(Screen.width, Screen.height);
			dialogCapacity = capacity;
			dialogStack = new Stack<FDialog>(capacity);
		}
		public void Proc(float elapsedTime)
		{
			if (dialogStack.Count < 1)
			{
				return;
			}

			var dialog = dialogStack.Peek();
			dialog.Proc(elapsedTime);
		}

		public void LateProc(float elapsedTime)
		{
			if (dialogStack.Count < 1)
			{
				return;
			}

			var dialog = dialogStack.Peek();
			dialog.LateProc(elapsedTime);		
		}

		public FDialog CallDialog()
		{
			GameObject o = Instantiate(dialogPrefabs) as GameObject;
			FDialog dialog = o.GetComponent<FDialog>();

			int count = dialogStack.Count;
			if (dialog != null)
			{
				dialog.SetParent(this);
				dialogStack.Push(dialog);
				// Sort order is 100 plus the stack depth before the push, so the first dialog gets
				// 100 and one opened over it gets 101, drawing above it.
				dialog.SetUp(this, textPrefabs, buttonPrefabs, 100 + count, resolution);
				dialog.Open();
			}

			return dialog;
		}

		public void DeleteDialog(FDialog dialog)
		{
			// Only the top dialog is removed and any other is left in place. Stack.Peek throws on
			// an empty stack.
			if(dialogStack.Peek() == dialog)
			{
				dialog = dialogStack.Pop();
				Destroy(dialog.cachedGameObject);

				if(dialogStack.Count > 0)
				{
					dialog = dialogStack.Peek();
					// Reopening replays the fade-in, so this dialog's open callback fires again.
					dialog.Open();
				}
			}
		}

		public void ClearDialog()
		{
			while (dialogStack.Count > 0)
			{
				var dialog = dialogStack.Pop();
				Destroy(dialog.cachedGameObject);
			}
		}
	}
}
