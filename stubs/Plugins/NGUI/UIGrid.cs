// Stand-ins for NGUI's layout and input widgets (Tasharen's NGUI asset, not served): UIGrid lays its children out in cells,
// UIToggle and UIEventListener keep their values and run their delegates, UIPanel keeps its alpha and clipping.
using System.Collections.Generic;
using UnityEngine;

public partial class UIGrid : MonoBehaviour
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

public partial class UIToggle : MonoBehaviour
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
			if (value && group != 0) TurnOffGroup();
			mValue = value;
			UIToggle before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	private void OnClick() { if (enabled && (group == 0 || !value)) value = !value; }
}

public partial class UIEventListener : MonoBehaviour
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

public partial class UIPanel : MonoBehaviour
{
	[SerializeField] private float mAlpha = 1f;
	public int depth;
	public Vector4 baseClipRegion = Vector4.zero;
	public Vector4 clipRange = Vector4.zero;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}

public partial class UITexture : UIWidget
{
	public Texture mainTexture;
}

public partial class UIFont : MonoBehaviour
{
}

/// <summary>Plays a legacy animation clip on an object; the clip is done at once here, as nothing animates, and the
/// finish delegates run on the next frame.</summary>
public partial class ActiveAnimation : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	private bool mPlaying;

	public bool isPlaying { get { return mPlaying; } }

	public static ActiveAnimation Play(Animation anim, AnimationOrTween.Direction playDirection)
	{
		return Play(anim, anim == null || anim.clip == null ? null : anim.clip.name, playDirection);
	}

	public static ActiveAnimation Play(Animation anim, string clipName, AnimationOrTween.Direction playDirection)
	{
		if (anim == null) return null;
		if (clipName != null) anim.Play(clipName);
		ActiveAnimation active = anim.GetComponent<ActiveAnimation>() ?? anim.gameObject.AddComponent<ActiveAnimation>();
		active.mPlaying = true;
		active.enabled = true;
		return active;
	}

	private void Update()
	{
		if (!mPlaying) return;
		mPlaying = false;
		EventDelegate.Execute(onFinished);
	}
}

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}
