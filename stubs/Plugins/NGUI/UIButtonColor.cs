// Stand-in for NGUI's UIButtonColor (Tasharen's NGUI asset, not served): the states of a button, which UIButton takes its colors from.
using UnityEngine;

public partial class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }
}
