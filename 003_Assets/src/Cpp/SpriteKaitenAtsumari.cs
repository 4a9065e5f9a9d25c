/*
 * Moves the object on a circle around its starting local position, turning by RotationAdd each
 * update while the base SpriteTween's tween, time and duration take the radius from HankeiFrom to
 * HankeiTo. Start records the center, sets the starting angle, starts the tween when autoPlay is
 * set and places the object once. OnUpdate, overridden from SpriteTween, does the move.
 */
using System;
using UnityEngine;

public class SpriteKaitenAtsumari : SpriteTween
{
	private const float fps = 30f;

	public float HankeiFrom;

	public float HankeiTo;

	public float RotationOffset;

	public float RotationAdd;

	public float randRotationFrom;

	public float randRotationEnd;

	public bool overrideRotation;

	public bool useElapsedTime;

	public bool isValueOf1Second;

	private float rot;

	private Vector3 defaultPosition = Vector3.zero;

	public void Start()
	{
		this.defaultPosition = base.gameObject.transform.localPosition;
		this.rot = this.RotationOffset;
		// Adds a random offset in [randRotationFrom, randRotationEnd]; for example, 10 and 50 with
		// a draw of 0.5 give 30 degrees.
		this.rot += UnityEngine.Random.value * (this.randRotationEnd - this.randRotationFrom) + this.randRotationFrom;
		if (this.overrideRotation)
		{
			this.rot += base.gameObject.transform.localRotation.eulerAngles.z;
		}
		if (this.autoPlay)
		{
			base.Play();
		}
		// Calling it here places the object on the circle right away; this call also advances rot
		// once.
		this.OnUpdate();
	}

	private void ChangeScale()
	{
		if (Time.timeScale == 0f)
		{
			return;
		}
		float rate = 1f;
		// Without useElapsedTime, RotationAdd is in degrees per call. With it, RotationAdd is
		// degrees per second when isValueOf1Second is set, otherwise degrees per 1/30 second.
		if (this.useElapsedTime)
		{
			if (this.isValueOf1Second)
			{
				rate = Time.deltaTime;
			}
			else
			{
				rate = Time.deltaTime * 30f;
			}
		}
		this.rot += this.RotationAdd * rate;
		float radius = base.tween(this.time, this.duration, this.HankeiFrom, this.HankeiTo);
		float x = Mathf.Cos(this.rot * 0.017453292f) * radius;
		float y = Mathf.Sin(this.rot * 0.017453292f) * radius;
		Vector3 localPosition = this.defaultPosition + new Vector3(x, y, 0f);
		base.gameObject.transform.localPosition = localPosition;
	}

	protected override void OnUpdate()
	{
		this.ChangeScale();
	}
}
