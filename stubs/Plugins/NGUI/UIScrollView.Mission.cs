// Stand-in for NGUI's UIScrollView (Tasharen's NGUI asset, not served): UpdateScrollbars, which moves the scroll bars to the view's position; no scroll bar is drawn here.
public partial class UIScrollView
{
	public void UpdateScrollbars() { }
}
