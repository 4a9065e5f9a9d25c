// Stand-in for NGUI's UILabel (Tasharen's NGUI asset, not served): MakePixelPerfect, which sizes the label to its printed text.
using UnityEngine;

public partial class UILabel
{
	public void MakePixelPerfect()
	{
		Vector2 size = printedSize;
		SetDimensions(Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));
	}
}
