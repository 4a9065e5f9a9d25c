/*
 * Works like the 2D angle-speed mover, but with Euler vectors. Start adds a random offset to each
 * component of angle, rotates the object by DefaultRotation + angle + RotationOffset, and runs one
 * step at once.
 */
using UnityEngine;

public class SpriteAngleSpeedRotation3D : SpriteTween {
	
	public float FromSpeed;  // 開始時の移動速度

	public float ToSpeed;    // 終了時の移動速度

	public Vector3 RotationOffset = Vector3.zero;     // Transformで既に設定している回転値に移動方向を加えるオフセット

	public Vector3 angle = Vector3.zero;    // 移動方向

	public Vector3 randAngleFrom = Vector3.zero;  // 追加の最小角度
	
	public Vector3 randAngleEnd = Vector3.zero;   // 追加の最大角度
	
	public Vector3 DefaultRotation = Vector3.zero;
	
	private float speed;

	public void Start()
    {
		angle.x += (Random.value * (randAngleEnd.x - randAngleFrom.x)) + randAngleFrom.x;
		angle.y += (Random.value * (randAngleEnd.y - randAngleFrom.y)) + randAngleFrom.y;
		angle.z += (Random.value * (randAngleEnd.z - randAngleFrom.z)) + randAngleFrom.z;
        

		transform.localRotation = Quaternion.Euler(DefaultRotation + angle + RotationOffset);

		if (autoPlay)
			playing = true;

		OnUpdate();
	}

	protected override void OnUpdate()
    {
		// No frame-time scaling is applied here, so the speed is in units per OnUpdate call.
		speed = tween(time, duration, FromSpeed, ToSpeed);
		
		// Only angle.x feeds the X step and only angle.y feeds the Y step. angle.z affects only
		// the rotation, and movement stays in the XY plane.
		float moveX = Mathf.Cos(angle.x * Mathf.Deg2Rad) * speed;
		float moveY = Mathf.Sin(angle.y * Mathf.Deg2Rad) * speed;
		
		if (Time.timeScale > 0)
        {
			gameObject.transform.localPosition += new Vector3(moveX, moveY, 0);
		}
	}
}
