// Stand-in for NGUI's UIToggle (Tasharen's NGUI asset, not served): the group number of the toggle; the toggles of one group are radio
// buttons: one turned on turns the others off, and a click does not turn off the one that is on.
public partial class UIToggle
{
	public int group = 0;

	private void TurnOffGroup()
	{
		foreach (UIToggle toggle in FindObjectsOfType<UIToggle>())
			if (toggle != this && toggle.group == group) toggle.value = false;
	}
}
