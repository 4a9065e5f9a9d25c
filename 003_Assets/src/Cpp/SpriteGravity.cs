/*
 * Moves the object each LateUpdate by a velocity that gravity grows over time. Awake adds random
 * amounts to gravity and acceleration and stores the starting gravity. Start arms playback when
 * autoPlay is set. Reset puts gravity and acceleration back to their stored starting values.
 */
using System;
using UnityEngine;

public class SpriteGravity : MonoBehaviour
{
	public Vector3 gravity;

	public Vector3 acceleration;

	public bool autoPlay = true;

	public Vector3 randGravity = Vector3.zero;

	public Vector3 randAcceleration = Vector3.zero;

	private bool playing;

	private Vector3 startGravity = Vector3.zero;

	private Vector3 startAcceleration = Vector3.zero;

	private void Awake()
	{
		// Each axis gains a value in [0, randGravity], so the spread is one-sided, unlike the
		// symmetric ranges in SpriteGravity3.
		this.gravity += new Vector3(UnityEngine.Random.value * this.randGravity.x, UnityEngine.Random.value * this.randGravity.y, UnityEngine.Random.value * this.randGravity.z);
		this.acceleration += new Vector3(UnityEngine.Random.value * this.randAcceleration.x, UnityEngine.Random.value * this.randAcceleration.y, UnityEngine.Random.value * this.randAcceleration.z);
		this.startGravity = this.gravity;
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
				// acceleration is applied per frame and is not scaled by deltaTime. The timeScale
				// check stops drift while paused, when deltaTime is zero but this add would still
				// run.
				base.transform.localPosition += this.acceleration;
			}
		}
	}

	public void Reset()
	{
		this.gravity = this.startGravity;
		this.acceleration = this.startAcceleration;
	}
}
