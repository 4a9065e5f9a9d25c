/*
 * A base class for NGUI buttons. Subclasses override the press, drag-over, drag-out and click
 * hooks and play a clip by calling PlayAnimation. Clip names must match the ANIMATION_TYPE member
 * names. If there is no Animation component, nothing plays.
 */
using UnityEngine;

/// <summary>
/// ボタンプレハブの基底クラス.
/// NGUIのイベント（押す・ドラッグで出入り・クリック）で状態に応じたアニメーションを再生し、クリックでonClickCallを呼ぶ.
/// </summary>
public class BCR_ButtonPrefabBase : MonoBehaviour {
	public enum STATE {
		NORMAL		,
		DISENABLE	,
		LOCK		,
	}

	public enum ANIMATION_TYPE {
		GP01	,
		GP01R	,
		GP02	,
		GP02R	,
		GP03	,
		GP03R	,
	}

	/// <summary>
	/// Serialized, so each prefab instance can start in its own state.
	/// </summary>
	[SerializeField] protected STATE m_state = STATE.NORMAL;
	public EventDelegate onClickCall;

	protected virtual void OnPress(bool isPressed){}
	protected virtual void OnDragOver(){}
	protected virtual void OnDragOut(){}
	protected virtual void OnClick(){}

	// 種類名のアニメーションを再生（_forceなら再生中でも最初から）
	protected void PlayAnimation(ANIMATION_TYPE _type, bool _force){
		Animation anim = GetComponent<Animation>();
		if( anim == null )return;
		if( _force )anim.Stop();
		anim.Play(_type.ToString());
	}
}
