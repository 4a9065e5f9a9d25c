/*
 * Moves the object along a configured angle at a configured speed, plus a velocity that gravity
 * grows each frame. Awake jitters gravity, acceleration and angle symmetrically and raises speed
 * by a random amount. Start arms playback when autoPlay is set, and LateUpdate integrates the
 * velocity and moves the object.
 */
using System;
using UnityEngine;

public class SpriteGravity3 : MonoBehaviour
{
	public Vector3 gravity;

	public Vector3 acceleration;

	public float angle;

	public float randAngle;

	public float speed;

	public float randSpeed;

	public bool autoPlay = true;

	public Vector3 randGravity = Vector3.zero;

	public Vector3 randAcceleration = Vector3.zero;

	private bool playing;

	private void Awake()
	{
		// Each axis shifts by a value in [-r, r]; randGravity.y = 2 with a draw of 0.25 gives 0.25
		// * 4 - 2 = -1.
		this.gravity += new Vector3(UnityEngine.Random.value * this.randGravity.x * 2f - this.randGravity.x, UnityEngine.Random.value * this.randGravity.y * 2f - this.randGravity.y, UnityEngine.Random.value * this.randGravity.z * 2f - this.randGravity.z);
		this.acceleration += new Vector3(UnityEngine.Random.value * this.randAcceleration.x * 2f - this.randAcceleration.x, UnityEngine.Random.value * this.randAcceleration.y * 2f - this.randAcceleration.y, UnityEngine.Random.value * this.randAcceleration.z * 2f - this.randAcceleration.z);
		this.speed += UnityEngine.Random.value * this.randSpeed;
		// With angle 90 and randAngle 30, the final angle lies in [60, 120] degrees.
		this.angle += UnityEngine.Random.value * this.randAngle * 2f - this.randAngle;
	}

	private void Start()
	{
		if (this.autoPlay)
		{
			this.playing = true;
		}
	}

	private void LateUpdate()
	{
		if (this.playing)
		{
			this.acceleration += this.gravity * Time.deltaTime;
			if (Time.timeScale > 0f)
			{
				// Degrees become radians via pi/180, and the factor 30 turns speed into a distance
				// per 1/30 second.
				float moveX = Mathf.Cos(this.angle * 0.017453292f) * this.speed * Time.deltaTime * 30f;
				float moveY = Mathf.Sin(this.angle * 0.017453292f) * this.speed * Time.deltaTime * 30f;
				base.gameObject.transform.localPosition += new Vector3(moveX, moveY, 0f);
				base.transform.localPosition += this.acceleration;
			}
		}
	}
}
