/*
 * Launches the object along the direction given by angle at speed, while a gravity-driven velocity
 * adds to its motion, all in LateUpdate. Awake adds one-sided random amounts to gravity and
 * acceleration and, with randomInit, picks a random angle and speed. Start arms playback when
 * autoPlay is set.
 */
using System;
using UnityEngine;

public class SpriteGravity2 : MonoBehaviour
{
	public Vector3 gravity;

	public Vector3 acceleration;

	public float angle;

	public float speed;

	public bool autoPlay = true;

	public Vector3 randGravity = Vector3.zero;

	public Vector3 randAcceleration = Vector3.zero;

	public bool randomInit = true;

	private bool playing;

	private Vector3 defaultPosition;

	private void Awake()
	{
		this.gravity += new Vector3(UnityEngine.Random.value * this.randGravity.x, UnityEngine.Random.value * this.randGravity.y, UnityEngine.Random.value * this.randGravity.z);
		this.acceleration += new Vector3(UnityEngine.Random.value * this.randAcceleration.x, UnityEngine.Random.value * this.randAcceleration.y, UnityEngine.Random.value * this.randAcceleration.z);
		if (this.randomInit)
		{
			this.angle = 0f;
			if (UnityEngine.Random.value > 0.5)
			{
				this.angle = 180f;
			}
			// The final values are an angle in [0, 360] degrees and a speed in [0, 10].
			this.angle = UnityEngine.Random.value * 360f;
			this.speed = UnityEngine.Random.value * 10f;
		}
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
				// 0.017453292 is pi/180 and turns degrees into radians. The factor 30 makes speed
				// a distance per 1/30-second frame, so at 30 fps deltaTime * 30 is about 1.
				float moveX = Mathf.Cos(this.angle * 0.017453292f) * this.speed * Time.deltaTime * 30f;
				float moveY = Mathf.Sin(this.angle * 0.017453292f) * this.speed * Time.deltaTime * 30f;
				base.gameObject.transform.localPosition += new Vector3(moveX, moveY, 0f);
				// The launch move scales with deltaTime while this acceleration add does not, so
				// only the launch part adapts to frame rate.
				base.transform.localPosition += this.acceleration;
			}
		}
	}
}
