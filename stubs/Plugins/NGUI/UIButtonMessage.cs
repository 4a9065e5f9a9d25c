// Stand-in for NGUI's UIButtonMessage (Tasharen's NGUI asset, not served): on a click, sends its function name to the target
// (its own object if none) with the clicked object as the argument, as NGUI does.
using UnityEngine;

public partial class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	private void OnClick()
	{
		if (enabled && !string.IsNullOrEmpty(functionName))
			(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
