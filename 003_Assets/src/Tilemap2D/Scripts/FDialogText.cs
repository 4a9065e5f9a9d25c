/*
 * Thin wrapper over a UI Text component that exposes its message, alignment, font size and color
 * as properties for dialog code to set.
 */
namespace CynoLor
{
	using UnityEngine;
	using UnityEngine.UI;

	public class FDialogText : FBehaviour
	{
		[SerializeField]
		private Text text = null;

		public string message
		{
			get { return text.text; }
			set { text.text = value; }
		}

		public TextAnchor align
		{
			get { return text.alignment; }
			set { text.alignment = value; }
		}

		public int fontSize
		{
			get { return text.fontSize; }
			set { text.fontSize = value; }
		}

		public Color color
		{
			get { return text.color; }
			set { text.color = value; }
		}
	}
}
