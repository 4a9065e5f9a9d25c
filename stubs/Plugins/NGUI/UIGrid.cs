// Stand-ins for NGUI's layout and input widgets (Tasharen's NGUI asset, not served): UIGrid lays its children out in cells,
// UIToggle and UIEventListener keep their values and run their delegates, UIPanel keeps its alpha and clipping.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;

	/// <summary>Places the active children cell by cell, row after row.</summary>
	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			int x = maxPerLine > 0 ? i % maxPerLine : i;
			int y = maxPerLine > 0 ? i / maxPerLine : 0;
			if (arrangement == Arrangement.Vertical) { int t = x; x = y; y = t; }
			child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, child.localPosition.z);
			i++;
		}
	}
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;

	[SerializeField] private bool mValue;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			UIToggle before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	private void OnClick() { if (enabled) value = !value; }
}

public class UIEventListener : MonoBehaviour
{
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VoidDelegate(GameObject go);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public BoolDelegate onPress;
	public VoidDelegate onClick;
	public VectorDelegate onDrag;

	private void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
	private void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	private void OnClick() { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] private float mAlpha = 1f;
	public Vector4 baseClipRegion = Vector4.zero;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIFont : MonoBehaviour
{
}

/// <summary>Plays a legacy animation clip on an object; the clip is done at once here, as nothing animates.</summary>
public class ActiveAnimation : MonoBehaviour
{
	public static ActiveAnimation Play(Animation anim, string clipName, AnimationOrTween.Direction playDirection)
	{
		if (anim == null) return null;
		anim.Play(clipName);
		return anim.GetComponent<ActiveAnimation>() ?? anim.gameObject.AddComponent<ActiveAnimation>();
	}
}

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}
