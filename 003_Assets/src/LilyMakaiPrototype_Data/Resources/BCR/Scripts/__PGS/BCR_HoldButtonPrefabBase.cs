/*
 * A base class for long-press buttons. Subclasses handle OnPress and play the POPUP_N or POPUP_R
 * clip by name.
 */
using UnityEngine;

/// <summary>
/// 長押しでポップアップを出すボタンプレハブの基底クラス.
/// </summary>
public class BCR_HoldButtonPrefabBase : MonoBehaviour {
	public enum ANIMATION_TYPE {
		POPUP_N	,	// ポップアップを出す
		POPUP_R	,	// ポップアップを戻す
	}

	protected virtual void OnPress(bool isPressed){}

	// 種類名のアニメーションを再生
	protected void PlayAnimation(ANIMATION_TYPE _type){
		Animation anim = GetComponent<Animation>();
		if( anim == null )return;
		anim.Play(_type.ToString());
	}
}
