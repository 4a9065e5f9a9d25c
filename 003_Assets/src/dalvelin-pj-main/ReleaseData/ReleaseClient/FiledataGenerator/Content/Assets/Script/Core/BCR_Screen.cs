/*
 * Screen-size helpers measured against a fixed 640x1136 portrait base: aspect ratios of the base
 * and of the live screen, and status-bar heights.
 */
using UnityEngine;

public static class BCR_Screen
{
	//新しいステータスバーの高さ
	const int STATUS_BAR_OFFSET = 40;
	public static int pixelOffsetHeight
	{
		get { return STATUS_BAR_OFFSET; }
	}

	//deviceから取得するステータスバーの高さ
	public static int devicePixelOffsetHeight
	{
		get { return GetStatusBarHeight(); }
	}

	//ステータスバーの高さの比率(固定の縦サイズ基準)
	public static float relativeOffsetHeight
	{
		get { return 0.03521f; }
	}
	

	//現在の縦横比(横サイズと縦サイズの後者の値を基準に縦横比の小数を決める)
	public static float currentAspect
	{
		get {
			float ret = (float)Screen.width/(float)Screen.height;
			return ret;
		}
	}

	//固定の縦横比(横サイズと縦サイズの後者の値を基準に縦横比の小数を決める)
	public static float fixAspect
	{
		// 640 / 1136 gives about 0.563; a screen below that is narrower than the base.
		get { return (fixWidth/fixHeight); }
	}

	public static float fixWidth
	{
		get { return 640f; }
	}
	
	public static float fixHeight
	{
		get { return 1136f; }
	}

	//デバイスのステータスバー高さ
	public static int GetStatusBarHeight()
	{
		// Picks a height by dpi band. For example, 200 dpi gives 38, and 0, which Unity returns
		// when the dpi is unknown, gives 19.
		int ret = 19;
		if(Screen.dpi <= 120)		ret = 19; // @1
		else if(Screen.dpi <= 160)	ret = 25; // @1.5
		else if(Screen.dpi <= 240)	ret = 38; // @2
		else if(Screen.dpi <= 320)	ret = 50; // @3
		else 						ret = 50;
		return ret;
	}
}
