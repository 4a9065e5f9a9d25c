/*
 * After startDelay, spawns num groups of every prefab in spritePrefabs next to this object in a
 * single burst and gives each spawn extra rotation. It then destroys its GameObject or disables
 * itself. Play resets the delay clock and arms playback, and Start calls Play when autoPlay is
 * set. The delay is measured in scaled time or, with ignoreTimeScale, in real time.
 */
using System;
using UnityEngine;

public class SpriteMultiSetAngle : MonoBehaviour
{
	public bool playEndedDestroy;

	public bool autoPlay = true;

	public bool ignoreTimeScale;

	public float startDelay;

	public int num = 1;

	public Vector3 offset = Vector3.zero;

	public Vector3 randomOffset = Vector3.zero;

	public bool overrideRotation;

	public Vector3 overrideRotationOffset = Vector3.zero;

	public Vector3 addRotation = Vector3.zero;

	public Vector3 addRandomRotation = Vector3.zero;

	public GameObject[] spritePrefabs;

	private bool playing;

	private float delayTime;

	private Transform parentTransform;

	private float beforeTime;

	private Vector3 addAngle;

	private void Start()
	{
		if (this.autoPlay)
		{
			this.Play();
		}
	}

	private void Update()
	{
		if (this.playing)
		{
			if (this.ignoreTimeScale)
			{
				// Real time is the change in realtimeSinceStartup since the last frame, which
				// relies on Play having set beforeTime first.
				this.delayTime += Time.realtimeSinceStartup - this.beforeTime;
				this.beforeTime = Time.realtimeSinceStartup;
			}
			else
			{
				this.delayTime += Time.deltaTime;
			}
			// One Random.value scales the whole vector, so all axes vary together;
			// addRandomRotation (0, 0, 10), addRotation (0, 0, 5) and a draw of 0.5 give (0, 0,
			// 5). This runs every frame, but only the value from the spawning frame is used.
			this.addAngle = UnityEngine.Random.value * this.addRandomRotation * 2f - this.addRotation;
			if (this.startDelay <= this.delayTime)
			{
				for (int i = 0; i < this.num; i++)
				{
					Vector3 randOffset = new Vector3(UnityEngine.Random.value * this.randomOffset.x * 2f - this.randomOffset.x, UnityEngine.Random.value * this.randomOffset.y * 2f - this.randomOffset.y, UnityEngine.Random.value * this.randomOffset.z * 2f - this.randomOffset.z);
					foreach (GameObject prefab in this.spritePrefabs)
					{
						if (prefab != null)
						{
							GameObject instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
							if (instance != null)
							{
								// Spawns take this object's layer and parent, so their
								// localPosition is in our parent's space.
								instance.layer = base.gameObject.layer;
								instance.transform.parent = base.transform.parent;
								instance.transform.localPosition = base.gameObject.transform.localPosition + this.offset + randOffset;
								if (this.overrideRotation)
								{
									// The spawn's rotation is multiplied by this object's world
									// rotation, turned further by overrideRotationOffset.
									Quaternion rotation = base.transform.rotation * Quaternion.Euler(this.overrideRotationOffset);
									instance.transform.rotation *= rotation;
								}
								instance.transform.rotation *= Quaternion.Euler(this.addAngle);
								// addAngle keeps accumulating, so later spawns in the burst turn
								// further than earlier ones.
								this.addAngle += UnityEngine.Random.value * this.addRandomRotation * 2f - this.addRotation;
								UISprite uiSprite = instance.GetComponent<UISprite>();
								if (uiSprite != null)
								{
									uiSprite.MakePixelPerfect();
								}
							}
						}
					}
				}
				// The burst runs only once, because the component is destroyed along with its
				// GameObject or disabled right after it.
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

	public void Play()
	{
		this.delayTime = 0f;
		this.beforeTime = Time.realtimeSinceStartup;
		this.playing = true;
	}
}
