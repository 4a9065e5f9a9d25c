/*
 * Maps press, drag-over, drag-out and click events to GP animations chosen by the button's current
 * state, and runs the click callback on click. NORMAL and DISENABLE pick the same animations
 * everywhere, while LOCK uses the GP03 set.
 */
using UnityEngine;

[AddComponentMenu("BCR/Button/Prefab/ToggleButton")]
public class BCR_Prefab_ToggleButton : BCR_ButtonPrefabBase {
	protected bool m_select;
	protected override void OnPress(bool isPressed){
		switch(m_state){
		case STATE.NORMAL:		if( isPressed )	PlayAnimation(ANIMATION_TYPE.GP01	,false);	break;
		case STATE.DISENABLE:	if( isPressed )	PlayAnimation(ANIMATION_TYPE.GP01	,false);	break;
		// Only the LOCK press passes true as the second argument.
		case STATE.LOCK:		if( isPressed )	PlayAnimation(ANIMATION_TYPE.GP03	,true);		break;
		}
	}
	/// <summary>
	/// Drag over and drag out play the same release animation, so entering and leaving the button
	/// look alike.
	/// </summary>
	protected override void OnDragOver(){
		switch(m_state){
		case STATE.NORMAL:		PlayAnimation(ANIMATION_TYPE.GP01R	,false);	break;
		case STATE.DISENABLE:	PlayAnimation(ANIMATION_TYPE.GP01R	,false);	break;
		case STATE.LOCK:		PlayAnimation(ANIMATION_TYPE.GP03R	,false);	break;
		}
	}
	protected override void OnDragOut(){
		switch(m_state){
		case STATE.NORMAL:		PlayAnimation(ANIMATION_TYPE.GP01R	,false);	break;
		case STATE.DISENABLE:	PlayAnimation(ANIMATION_TYPE.GP01R	,false);	break;
		case STATE.LOCK:		PlayAnimation(ANIMATION_TYPE.GP03R	,false);	break;
		}
	}
	protected override void OnClick(){
		switch(m_state){
		case STATE.NORMAL:		PlayAnimation(ANIMATION_TYPE.GP02	,false);	break;
		case STATE.DISENABLE:	PlayAnimation(ANIMATION_TYPE.GP02	,false);	break;
		case STATE.LOCK:		PlayAnimation(ANIMATION_TYPE.GP03R	,false);	break;
		}
		// Runs in every state, LOCK included, after the animation starts; a null callback is
		// skipped.
		if( onClickCall != null )onClickCall.Execute();
	}
}
