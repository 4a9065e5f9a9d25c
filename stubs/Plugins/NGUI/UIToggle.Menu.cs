// Stand-in for NGUI's UIToggle (Tasharen's NGUI asset, not served): the group number of the toggle, kept as set.
public partial class UIToggle
{
	public int group = 0;
}
