/*
 * Plays the POPUP_N animation while the hold button is pressed and POPUP_R when it is released.
 */
using UnityEngine;
using Holoville.HOTween;

public class BCR_Prefab_HoldPopup : BCR_HoldButtonPrefabBase {
	protected override void OnPress(bool isPressed){
		if(isPressed)PlayAnimation(ANIMATION_TYPE.POPUP_N);
		else PlayAnimation(ANIMATION_TYPE.POPUP_R);
	}
}
