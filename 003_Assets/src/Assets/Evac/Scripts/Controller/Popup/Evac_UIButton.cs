/*
 * On enabled clicks, runs the base click, then sends its object name upward as PushButton.
 */
using UnityEngine;

/// <summary>
/// ボタン：クリックで自分の名前をPushButtonとして上の階層（ポップアップやページの管理）へ通知する
/// </summary>
public class Evac_UIButton : UIButton
{
	protected override void OnClick()
	{
		if (!enabled)
		{
			return;
		}
		base.OnClick();
		SendMessageUpwards("PushButton", gameObject.name, SendMessageOptions.DontRequireReceiver);
	}
}
