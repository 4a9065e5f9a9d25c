/*
 * Wraps one dialog button, exposing its label and image size, and forwards clicks to the owning
 * dialog with the index given at setup.
 */
namespace CynoLor
{
	using UnityEngine;
	using UnityEngine.UI;

	public class FDialogButton : FBehaviour
	{
		[SerializeField]
		private RectTransform imageRect = null;

		[SerializeField]
		private Button button = null;

		[SerializeField]
		private Text text = null;

		private int no;

		private FDialog dialog;


		//----
		public string message
		{
			get { return text.text; }
			set { text.text = value; }
		}

		public Vector2 size
		{
			get { return imageRect.sizeDelta; }
			set { imageRect.sizeDelta = value; }
		}

		//----

		public void SetUp(FDialog dialog, int no)
		{
			this.dialog = dialog;
			this.no = no;
			// Each call adds one more listener, so calling SetUp twice would report each click
			// twice.
			button.onClick.AddListener(OnClick);
		}

		//----

		private void OnClick()
		{
			// Before SetUp no dialog is set, so clicks are dropped.
			if (dialog == null)
			{
				return;
			}

			dialog.Click(no);
		}
	}
}
