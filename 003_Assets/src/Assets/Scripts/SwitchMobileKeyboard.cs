/*
 * Switches the NameEiji input to the email-address keyboard once at start.
 */
using UnityEngine;

public class SwitchMobileKeyboard : MonoBehaviour
{
	private void Start()
	{
		this.NameEiji.keyboardType = UIInput.KeyboardType.EmailAddress;
	}

	private void Update()
	{
	}

	public UIInput NameEiji;
}
