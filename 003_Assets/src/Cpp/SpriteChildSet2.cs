/*
 * Spawns copies of every prefab in spritePrefabs next to this object at repeating intervals once a
 * start delay has passed, then ends by destroying its GameObject or disabling itself. Start
 * randomizes the delay and duration and arms playback. Update accumulates the delay, counts down
 * the interval, spawns num groups per burst and checks the end condition. The run ends after
 * duration seconds of spawning or, when enableLoopNum is set, after loopNum bursts.
 */
using System;
using UnityEngine;

public class SpriteChildSet2 : MonoBehaviour
{
	public bool playEndedDestroy;

	public bool autoPlay = true;

	public float startDelay;

	public float randStartDelay;

	public float duration;

	public float randDuration;

	public float interval;

	public float randInterval;

	public GameObject[] spritePrefabs;

	public int num = 1;

	public Vector3 offset = Vector3.zero;

	public Vector3 randomOffset = Vector3.zero;

	public Vector3 AddOffset = Vector3.zero;

	public bool enableLoopNum;

	public int loopNum = 1;

	private int loopNumCounter;

	private bool playing;

	private float delayTime;

	private float durationTime;

	private float intervalTime;

	private Transform parentTransform;

	private Vector3 KoteiOffset = Vector3.zero;

	private void Start()
	{
		// Random.value lies in [0, 1], so the delay grows by up to randStartDelay; for example, 1
		// + 0.5 * 2 gives 2 seconds.
		this.startDelay += UnityEngine.Random.value * this.randStartDelay;
		this.duration += UnityEngine.Random.value * this.randDuration;
		if (this.autoPlay)
		{
			this.playing = true;
		}
		// loopNumCounter is still zero here, so this ends the run at once only when loopNum is
		// zero or negative.
		if (this.enableLoopNum && this.loopNum <= this.loopNumCounter)
		{
			if (this.playEndedDestroy)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
			else
			{
				base.enabled = false;
			}
		}
	}

	private void Update()
	{
		if (this.playing)
		{
			this.delayTime += Time.deltaTime;
			if (this.startDelay <= this.delayTime)
			{
				// intervalTime starts at zero, so the first burst fires on the first frame that
				// meets the delay.
				this.intervalTime -= Time.deltaTime;
				if (this.intervalTime <= 0f)
				{
					this.intervalTime = this.interval + UnityEngine.Random.value * this.randInterval;
					for (int i = 0; i < this.num; i++)
					{
						// Each axis is drawn from [-r, r]; with randomOffset.x = 5 and a draw of
						// 0.3, x = 0.3 * 10 - 5 = -2. Every prefab in the same group shares this
						// one offset.
						Vector3 randOffset = new Vector3(UnityEngine.Random.value * this.randomOffset.x * 2f - this.randomOffset.x, UnityEngine.Random.value * this.randomOffset.y * 2f - this.randomOffset.y, UnityEngine.Random.value * this.randomOffset.z * 2f - this.randomOffset.z);
						foreach (GameObject prefab in this.spritePrefabs)
						{
							if (prefab != null)
							{
								GameObject instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
								if (instance != null)
								{
									// Giving the spawn this object's parent puts it in the same
									// space, so our localPosition can serve as its origin.
									instance.transform.parent = base.transform.parent;
									instance.transform.localPosition = base.gameObject.transform.localPosition + this.offset + randOffset + this.KoteiOffset;
									UISprite uiSprite = instance.GetComponent<UISprite>();
									if (uiSprite != null)
									{
										uiSprite.MakePixelPerfect();
									}
								}
							}
						}
					}
					// KoteiOffset grows once per burst, so the third burst is shifted by 2 *
					// AddOffset.
					this.KoteiOffset += this.AddOffset;
					this.loopNumCounter++;
				}
				// Duration time counts only after the start delay and is ignored when
				// enableLoopNum is set.
				this.durationTime += Time.deltaTime;
				if (!this.enableLoopNum)
				{
					if (this.duration <= this.durationTime)
					{
						if (this.playEndedDestroy)
						{
							UnityEngine.Object.Destroy(base.gameObject);
						}
						else
						{
							base.enabled = false;
						}
					}
				}
				else if (this.loopNum <= this.loopNumCounter)
				{
					if (this.playEndedDestroy)
					{
						UnityEngine.Object.Destroy(base.gameObject);
					}
					else
					{
						base.enabled = false;
					}
				}
			}
		}
	}
}
