/*
 * Runs one dialog window through a fade-in, a wait for a click and a fade-out. The manager calls
 * Proc and LateProc each frame. Open plays the scale tween forward, and Proc moves to the display
 * state once the tween stops. A button Click runs the input coroutine, which closes the dialog by
 * playing the tween in reverse. When that ends, Proc starts the end coroutine, which fires the
 * close callbacks and hands the dialog back to the manager. SetUp must come before AddText or
 * AddButton, since they clone the prefabs it stores.
 */
namespace CynoLor
{
	using UnityEngine;
	using UnityEngine.UI;
	using System.Collections.Generic;

	/// <summary>
	/// ダイアログ
	/// </summary>
	public class FDialog : FBehaviour
	{
		[SerializeField]
		private Canvas canvas = null;

		[SerializeField]
		private CanvasScaler canvasScaler = null;

		[SerializeField]
		private CanvasGroup canvasGroup = null;

		[SerializeField]
		private RectTransform windowRect = null;

		[SerializeField]
		private FTweenScale inOutTween = null;

		/// <summary>
		/// Handlers get the clicked button's index and run as coroutines, and the dialog waits for
		/// each to finish before moving on.
		/// </summary>
		public delegate System.Collections.IEnumerator DialogEventCallback(int buttonNo);
		public DialogEventCallback inputEvent;
		public DialogEventCallback endEvent;
		public FCALLBACK openCallback;
		public FCALLBACK closeCallback;

		private FDialogManager manager;
		private Object textPrefabs;
		private Object buttonPrefabs;

		protected enum SEQ : int
		{
			NONE = 0,
			OPEN,				// 表示開始
			DISP,				// 表示後
			CLOSE,				// 非表示開始
			END,				// 非表示後
		}

		private SEQ seq;

		/// <summary>
		/// Holds the index of the button clicked in this cycle, or -1 while none is, and blocks
		/// further clicks until the close sequence ends.
		/// </summary>
		private int inputButtonNo = -1;

		private IList<FDialogText> texts = new List<FDialogText>(5);
		private IList<FDialogButton> buttons = new List<FDialogButton>(5);


		public Vector2 windowSize
		{
			get { return windowRect.sizeDelta; }
			set { windowRect.sizeDelta = value; }
		}
		public bool isClose { get { return seq == SEQ.END; } }


		public void SetUp(FDialogManager manager, Object textPrefabs, Object buttonPrefabs, int sortOrder, Vector2 resolution)
		{
			this.manager = manager;
			this.textPrefabs = textPrefabs;
			this.buttonPrefabs = buttonPrefabs;
			this.canvas.sortingOrder = sortOrder;
			this.canvasScaler.referenceResolution = resolution;
		}

		public void Open()
		{
			// Starts transparent because LateProc then copies the tween time line into alpha each
			// frame, so the fade tracks the scale tween.
			canvasGroup.alpha = 0f;

			inOutTween.style = FTWEENSTYLE.FORWARD;
			inOutTween.Play();
			seq = SEQ.OPEN;
		}

		public void Proc(float elapsedTime)
		{
			switch (seq)
			{
				case SEQ.OPEN:
					if (inOutTween.isPlaying != false)
					{
						break;
					}
					if (openCallback != null)
					{
						openCallback();
					}
					seq = SEQ.DISP;
					break;

				case SEQ.DISP:
					break;

				case SEQ.CLOSE:
					if (inOutTween.isPlaying != false)
					{
						break;
					}
					// The clicked index is handed to the end coroutine before it is reset to -1.
					StartCoroutine(EndEvent(inputButtonNo));
					inputButtonNo = -1;
					seq = SEQ.END;
					break;

				case SEQ.END:
					break;
			}
		}

		public void LateProc(float elapsedTime)
		{
			canvasGroup.alpha = inOutTween.timeLine;		
		}

		public FDialogText GetText(int index)
		{
			return texts[index];
		}

		public FDialogButton GetButton(int index)
		{
			return buttons[index];
		}

		public FDialogText AddText()
		{
			GameObject o = Instantiate(textPrefabs) as GameObject;
			FDialogText text = o.GetComponent<FDialogText>();
			// If the prefab has no FDialogText, the clone is destroyed at once and null is
			// returned.
			if (text == null)
			{
				DestroyImmediate(o);
				return null;
			}

			int count = texts.Count;
			// Names follow insertion order with two digits, so the third text becomes
			// DialogText02.
			o.name = string.Format("DialogText{0:D2}", count);
			o.layer = this.layer;

			text.SetParent(this.inOutTween);
			texts.Add(text);

			return text;
		}

		public FDialogButton AddButton()
		{
			GameObject o = Instantiate(buttonPrefabs) as GameObject;
			FDialogButton dlg = o.GetComponent<FDialogButton>();
			if (dlg == null)
			{
				DestroyImmediate(o);
				return null;
			}

			int count = buttons.Count;
			o.name = string.Format("DialogButton{0:D2}", count);
			o.layer = this.layer;

			dlg.SetParent(this.inOutTween);
			// The button keeps its list index, which is the number Click later receives.
			dlg.SetUp(this, count);
			buttons.Add(dlg);

			return dlg;
		}

		public void Click(int no)
		{
			// Only the first click of a cycle counts, and later clicks are ignored.
			if (inputButtonNo >= 0)
			{
				return;
			}

			inputButtonNo = no;
			StartCoroutine(InputEvent(inputButtonNo));
		}

		private void Close()
		{
			canvasGroup.alpha = 1f;

			inOutTween.style = FTWEENSTYLE.REVERSE;
			inOutTween.Play();
			seq = SEQ.CLOSE;
		}

		private System.Collections.IEnumerator InputEvent(int no)
		{
			if (inputEvent != null)
			{
				yield return StartCoroutine(inputEvent(no));
			}

			// Closing starts only after the input handler coroutine has finished.
			Close();
		}

		private System.Collections.IEnumerator EndEvent(int no)
		{
			if (endEvent != null)
			{
				yield return StartCoroutine(endEvent(no));
			}
			if (closeCallback != null)
			{
				closeCallback();
			}

			// With a manager the dialog is popped from its stack, and without one its object is
			// destroyed directly.
			if (manager != null)
			{
				manager.DeleteDialog(this);
			}
			else
			{
				Destroy(this.cachedGameObject);
			}
		}
	}
}
