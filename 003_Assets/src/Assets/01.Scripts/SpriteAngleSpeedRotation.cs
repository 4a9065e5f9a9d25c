/*
 * Moves the object along a fixed, randomised heading at a speed that the inherited tween helper
 * interpolates from FromSpeed to ToSpeed. Start picks the heading once, rotates the sprite to it
 * plus RotationOffset, and then runs one step at once. Each OnUpdate adds that step to the local
 * position.
 */
using UnityEngine;

public class SpriteAngleSpeedRotation : SpriteTween {

	const float fps = 30;

	public float FromSpeed;           // 開始時の移動速度

	public float ToSpeed;             // 終了時の移動速度

	public float RotationOffset;      // Transformで既に設定している回転値に移動方向を加えるオフセット 

	public float angle;               // 移動方向

	public float randAngleFrom;       // 追加の最小角度

	public float randAngleEnd;        // 追加の最大角度

	public Vector3 DefaultRotation = Vector3.zero;

	public bool  useElapsedTime;      // 時間を使い速度計算をする	

	public bool  isValueOf1Second;    // 数値設定はfpsを一秒あたりの値で入力するか

	private float speed;

	public void Start()
    {
		// Random.value lies in [0,1], so the extra angle falls between randAngleFrom and
		// randAngleEnd.
		angle += (Random.value * (randAngleEnd - randAngleFrom)) + randAngleFrom;
		transform.localRotation = Quaternion.Euler(DefaultRotation + new Vector3(0, 0, angle + RotationOffset));

		if (autoPlay)
			playing = true;

		OnUpdate();
	}

	protected override void OnUpdate()
    {
		float elapsedTimeRate = 1;

		if (useElapsedTime) {
			if (isValueOf1Second) {
				elapsedTimeRate = Time.deltaTime;
			} else {
				// Scaling by deltaTime * 30 keeps a per-frame speed independent of frame rate:
				// speed 2 at 60 fps moves 1 unit per frame.
				elapsedTimeRate = Time.deltaTime * fps;
			}
		}

		speed = tween(time, duration, FromSpeed, ToSpeed) * elapsedTimeRate;

		float moveX = Mathf.Cos(angle * Mathf.Deg2Rad) * speed;
		float moveY = Mathf.Sin(angle * Mathf.Deg2Rad) * speed;

		if (Time.timeScale > 0)
        {
			gameObject.transform.localPosition += new Vector3(moveX, moveY, 0);
		}

	}
}
