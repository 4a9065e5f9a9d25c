// Stand-in for NGUI's UIProgressBar (Tasharen's NGUI asset, not served): its foreground and background widgets; ForceUpdate fills a filled
// foreground sprite to the value.
public partial class UIProgressBar
{
	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;

	public void ForceUpdate()
	{
		UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
		// A foreground that is not filled is not resized here, unlike NGUI.
		if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = value;
	}
}
