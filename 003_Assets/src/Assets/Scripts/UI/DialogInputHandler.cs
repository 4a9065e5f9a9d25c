/*
 * Defers a dialog button click: OnClick raises a flag when input is allowed and eventHandleCnt is
 * below 1, and Update then starts manager.InputEvent(buttonNo).
 */
using UnityEngine;

public class DialogInputHandler : MonoBehaviour {

	public DialogManager manager;
	public UILabel		messageLabel;
	public int			buttonNo;

	private bool	tapEventflag;

	void OnClick(){
		if(manager == null){
			return;
		}
		if(!manager.enableInput){
			return;
		}

		if(!tapEventflag){
			if(Singleton<GlobalDataManager>.Instance.eventHandleCnt < 1){
				tapEventflag = true;
			}
		}
	}

	void Update(){
		if(tapEventflag){
			if(manager.enableInput){
				// The flag is cleared before the coroutine starts, so one click starts it only
				// once.
				tapEventflag = false;
				StartCoroutine(manager.InputEvent(buttonNo));
			}
		}
	}
}
