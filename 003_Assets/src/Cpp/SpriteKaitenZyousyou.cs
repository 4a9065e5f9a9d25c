/*
 * Moves the object around its starting local position on a circle, or on an ellipse when Tsubusi_X
 * and Tsubusi_Y differ, while the center climbs by UpSpeed to trace a rising spiral. The base
 * SpriteTween's tween, time and duration take the radius from HankeiFrom to HankeiTo. Start
 * records the center, picks a starting angle, starts the tween when autoPlay is set and places the
 * object once. OnUpdate advances the motion.
 */
using System;
using UnityEngine;

public class SpriteKaitenZyousyou : SpriteTween
{
	private const float fps = 30f;

	public float HankeiFrom;

	public float HankeiTo;

	public float UpSpeed;

	public float RotationOffset;

	public float RotationAdd;

	public float RotationRandFrom;

	public float RotationRandTo;

	public float Tsubusi_X = 1f;

	public float Tsubusi_Y = 1f;

	public bool useElapsedTime;

	public bool isValueOf1Second;

	private float rot;

	private float up_y;

	private Vector3 defaultPosition = Vector3.zero;

	public void Start()
	{
		this.defaultPosition = base.gameObject.transform.localPosition;
		// The starting angle is RotationOffset plus a random value in [RotationRandFrom,
		// RotationRandTo].
		this.rot = this.RotationOffset + (this.RotationRandFrom + (this.RotationRandTo - this.RotationRandFrom) * UnityEngine.Random.value);
		if (this.autoPlay)
		{
			base.Play();
		}
		this.OnUpdate();
	}

	private void ChangeScale()
	{
		if (Time.timeScale == 0f)
		{
			return;
		}
		float rate = 1f;
		// rate makes UpSpeed and RotationAdd per call without useElapsedTime, per second with
		// isValueOf1Second, and otherwise per 1/30 second.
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
		this.up_y += this.UpSpeed * rate;
		this.rot += this.RotationAdd * rate;
		float radius = base.tween(this.time, this.duration, this.HankeiFrom, this.HankeiTo);
		// With radius 100, Tsubusi_X 1 and Tsubusi_Y 0.5, the path spans 200 wide by 100 high
		// before the rise is added.
		float x = Mathf.Cos(this.rot * 0.017453292f) * radius * this.Tsubusi_X;
		float y = Mathf.Sin(this.rot * 0.017453292f) * radius * this.Tsubusi_Y;
		Vector3 localPosition = this.defaultPosition + new Vector3(x, y + this.up_y, 0f);
		base.gameObject.transform.localPosition = localPosition;
	}

	protected override void OnUpdate()
	{
		this.ChangeScale();
	}
}
