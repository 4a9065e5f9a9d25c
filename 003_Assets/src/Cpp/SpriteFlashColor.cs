/*
 * Flashes a UISprite from defaultColor to peekColor and back in a repeating cycle counted in
 * Update calls, not seconds. Play starts the sequence; until then seq is STOP, which the switch
 * ignores. After startTime frames the loop runs FLASH for flashTime frames, FADE_DOWN for fadeTime
 * frames and WAIT for waitTime frames, then returns to FLASH. With the defaults one cycle lasts 3
 * + 15 + 60 = 78 frames.
 */
using UnityEngine;

public class SpriteFlashColor : MonoBehaviour
{
	private void Start()
	{
	}

	public void Play()
	{
		this.time = 0;
		this.endtime = this.startTime;
		this.seq = SpriteFlashColor.FLASH_SEQ.START_WAIT;
	}

	/// <summary>
	/// Blends each channel separately through CVMath.easeInQuad, with nowtime as progress out of
	/// etime; nothing changes when sprite is null.
	/// </summary>
	private void SetColor(Color color1, Color color2, int etime, int nowtime)
	{
		float r = CVMath.easeInQuad(nowtime, etime, color1.r, color2.r);
		float g = CVMath.easeInQuad(nowtime, etime, color1.g, color2.g);
		float b = CVMath.easeInQuad(nowtime, etime, color1.b, color2.b);
		float a = CVMath.easeInQuad(nowtime, etime, color1.a, color2.a);
		if (this.sprite != null)
		{
			this.sprite.color = new Color(r, g, b, a);
		}
	}

	private void Update()
	{
		this.time++;
		// Clamping holds time at endtime so the phase check fires; a phase whose endtime is 0
		// advances on its first frame.
		if (this.time >= this.endtime)
		{
			this.time = this.endtime;
		}
		switch (this.seq)
		{
		case SpriteFlashColor.FLASH_SEQ.START_WAIT:
			if (this.time >= this.endtime)
			{
				this.time = 0;
				this.endtime = this.flashTime;
				this.seq = SpriteFlashColor.FLASH_SEQ.FLASH;
			}
			break;
		case SpriteFlashColor.FLASH_SEQ.FLASH:
			// The color is set before the phase check, so the frame that reaches endtime still
			// applies the target color in full.
			this.SetColor(this.defaultColor, this.peekColor, this.endtime, this.time);
			if (this.time >= this.endtime)
			{
				this.time = 0;
				this.endtime = this.fadeTime;
				this.seq = SpriteFlashColor.FLASH_SEQ.FADE_DOWN;
			}
			break;
		case SpriteFlashColor.FLASH_SEQ.FADE_DOWN:
			this.SetColor(this.peekColor, this.defaultColor, this.endtime, this.time);
			if (this.time >= this.endtime)
			{
				this.time = 0;
				this.endtime = this.waitTime;
				this.seq = SpriteFlashColor.FLASH_SEQ.WAIT;
			}
			break;
		case SpriteFlashColor.FLASH_SEQ.WAIT:
			if (this.time >= this.endtime)
			{
				this.time = 0;
				this.endtime = this.flashTime;
				this.seq = SpriteFlashColor.FLASH_SEQ.FLASH;
			}
			break;
		}
	}

	public UISprite sprite;

	public Color defaultColor = Color.white;

	public Color peekColor = Color.white;

	public int startTime;

	public int flashTime = 3;

	public int fadeTime = 15;

	public int waitTime = 60;

	private int time;

	private int endtime;

	private SpriteFlashColor.FLASH_SEQ seq;

	public enum FLASH_SEQ
	{
		STOP,
		START_WAIT,
		FLASH,
		FADE_DOWN,
		WAIT,
		MAX
	}
}
