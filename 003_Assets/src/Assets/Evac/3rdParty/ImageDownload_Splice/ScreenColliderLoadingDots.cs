/*
 * Shows a row of sprites as a loading indicator, timed with real time so Time.timeScale does not
 * affect it. In each cycle the dots stay hidden for kWaitTime, then the count shown rises and
 * falls over kPingpongTime.
 */
using UnityEngine;
using LitJson;


public class ScreenColliderLoadingDots : MonoBehaviour {

	public float kPingpongTime;
	public float kWaitTime;

	public UISprite[] dots;
	private int dotNum;

	private float beforeTime;
	private float dotTimer;
	private float waitTimer;

	private void Start() 
	{
		dotNum =  dots.Length - 1;
		beforeTime = Time.realtimeSinceStartup;
	}

	private void Update() {
		float time =  Time.realtimeSinceStartup;

		dotTimer += time - beforeTime;

		int drawDot =  0;
		if (dotTimer > waitTimer) {
			if (dotTimer >= kPingpongTime + kWaitTime ) {
				dotTimer -= kPingpongTime + kWaitTime;
			}
			// With 4 dots, kWaitTime 1 and kPingpongTime 2: at dotTimer 1.5, s is 0.5 and one dot
			// shows; at 2.5, drawDot is 4 and is mirrored to 2.
			float s =  (dotTimer - kWaitTime) / (kPingpongTime / 2);
			drawDot =  (int)(dotNum * s);
			if (drawDot > dotNum) {
				drawDot =  dotNum * 2 - drawDot;
			} else if (drawDot < 0) {
				drawDot =  0;
			}
		}

		if (drawDot < 0) {
			drawDot = 0;
		}
		if (drawDot > dotNum) {
			drawDot = dotNum;
		}
		for (int i = 0; i < drawDot; i++) {
			dots[i].alpha =  1;
		}
		for (int i = drawDot; i < dotNum + 1; i++) {
			dots[i].alpha =  0;
		}

		beforeTime = time;
	}
}
