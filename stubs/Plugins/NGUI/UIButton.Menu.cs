// Stand-in for NGUI's UIButton (Tasharen's NGUI asset, not served): the colors of its states and setting the state, which colors the
// button's widget.
using UnityEngine;

public partial class UIButton
{
	public Color defaultColor = Color.white;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	private UIButtonColor.State mState = UIButtonColor.State.Normal;

	public void SetState(UIButtonColor.State state, bool immediate)
	{
		mState = state;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null) return;
		switch (state)
		{
			case UIButtonColor.State.Hover: widget.color = hover; break;
			case UIButtonColor.State.Pressed: widget.color = pressed; break;
			case UIButtonColor.State.Disabled: widget.color = disabledColor; break;
			default: widget.color = defaultColor; break;
		}
	}
}
