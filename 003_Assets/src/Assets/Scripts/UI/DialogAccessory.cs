/*
 * Pins this object to one corner of a window, reading the window's localScale as its size. Fixed
 * insets are used, and they change when this object's own y scale is exactly 40. The position is
 * set in Start and, with enableUpdate on, again every LateUpdate.
 */
using UnityEngine;

public class DialogAccessory : MonoBehaviour {

	public enum TYPE{
		LT,
		RT,
		LB,
		RB,
	};
	public TYPE type;
	public Transform window;

	public bool enableUpdate;

	// Use this for initialization
	void Start () {
		SetPosition();
	}

	void LateUpdate(){
		if(enableUpdate){
			SetPosition();
		}
	}

	void SetPosition(){

		Vector3 pos = window.localPosition;
		float sx = 5;
		float sx2 = 3.5f;
		float sy = 19;
		float sy2 = 19;
		if(transform.localScale.y == 40){
			sx += 3.5f;
			sx2 += 3.5f;
			sy = 8;
			sy2 = 10;
		}
		switch(type){
		case TYPE.LT:
			// For a window 600 wide, the left corners get x = -300 + 5 = -295.
			pos.x = -window.localScale.x*0.5f +sx;
			pos.y = window.localScale.y*0.5f -sy2;
			break;
		case TYPE.RT:
			pos.x = window.localScale.x*0.5f -sx2;
			pos.y = window.localScale.y*0.5f -sy2;
			break;
		case TYPE.LB:
			pos.x = -window.localScale.x*0.5f +sx;
			pos.y = -window.localScale.y*0.5f +sy;
			break;
		case TYPE.RB:
			pos.x = window.localScale.x*0.5f -sx2;
			pos.y = -window.localScale.y*0.5f +sy;
			break;
		}
		// pos.x was fully replaced above, so only the window's y position is added back, not its
		// x.
		pos.y += window.localPosition.y;
		transform.localPosition = pos;
	}
}
