// Stand-in for Unity's uGUI (Canvas, RectTransform, Text, Button; part of the Unity engine, not rebuilt): components keep their state; nothing is drawn.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public partial class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
	}

	public partial class CanvasGroup : Component
	{
		public float alpha { get; set; } = 1f;
	}

	public partial class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
	}
}

namespace UnityEngine.UI
{
	public partial class CanvasScaler : Behaviour
	{
		public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
	}

	public partial class Text : Behaviour
	{
		public string text { get; set; } = string.Empty;
		public int fontSize { get; set; } = 14;
		public Color color { get; set; } = Color.white;
		public TextAnchor alignment { get; set; }
	}

	public partial class Button : Behaviour
	{
		public partial class ButtonClickedEvent : Events.UnityEvent { }

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

		/// <summary>
		/// In this stub, calling OnClick runs every listener with no check that the button is
		/// active or interactable, unlike Unity's Button, which clicks only when both hold.
		/// </summary>
		private void OnClick() { onClick.Invoke(); }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public partial class UnityEvent
	{
		private readonly System.Collections.Generic.List<UnityAction> m_Calls = new System.Collections.Generic.List<UnityAction>();

		public void AddListener(UnityAction call) { m_Calls.Add(call); }

		public void Invoke() { foreach (UnityAction call in m_Calls.ToArray()) call(); }
	}
}
