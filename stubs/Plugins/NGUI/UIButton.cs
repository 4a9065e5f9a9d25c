// Stand-in for NGUI's UIButton (Tasharen's NGUI asset, not served): runs its onClick delegates when its object gets OnClick.
using System.Collections.Generic;
using UnityEngine;

public partial class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public string normalSprite;
	public string pressedSprite;
	public string hoverSprite;
	public string disabledSprite;
	public GameObject tweenTarget;

	/// <summary>Whether the button takes clicks.</summary>
	public bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	protected virtual void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}
