// Stand-in for NGUI's UIButton (Tasharen's NGUI asset, not served): runs its onClick delegates when its object gets OnClick.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	private void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}
