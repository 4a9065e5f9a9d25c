/*
 * Pulses a UISprite's alpha along a cosine each loopTime seconds, keeping its RGB. Enabling the
 * component restarts the pulse at full alpha.
 */
using UnityEngine;

public class SpriteCosineAlpha : MonoBehaviour
{
	private void OnEnable()
	{
		this.time = 0f;
		this.spriteColor.a = 1f;
	}

	private void Start()
	{
		this.sprite = base.GetComponent<UISprite>();
		this.spriteColor = this.sprite.color;
	}

	private void Update()
	{
		this.time += Time.deltaTime;
		if (this.time > this.loopTime)
		{
			this.time -= this.loopTime;
		}
		float angle = this.TWO_PI * (this.time / this.loopTime);
		// With baseAlpha 0.75, alpha swings from 1 down to 0.5 at mid-loop.
		this.spriteColor.a = this.baseAlpha + (1f - this.baseAlpha) * Mathf.Cos(angle);
		this.sprite.color = this.spriteColor;
	}

	private UISprite sprite;

	private float time;

	public float loopTime = 1f;

	public float baseAlpha = 0.75f;

	private Color spriteColor = Color.white;

	private float TWO_PI = 6.28318548f;
}
