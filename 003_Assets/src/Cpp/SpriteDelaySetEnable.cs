/*
 * Waits duration seconds, then activates every non-null targetObject and either destroys or
 * deactivates its own GameObject.
 */
using System;
using UnityEngine;

public class SpriteDelaySetEnable : MonoBehaviour
{
	public float duration;

	public bool playEndDestroy;

	public bool playEndDisable;

	public GameObject[] targetObject;

	private float time;

	private void Start()
	{
	}

	private void Update()
	{
		this.time += Time.deltaTime;
		if (this.time >= this.duration)
		{
			int count = this.targetObject.Length;
			for (int i = 0; i < count; i++)
			{
				if (this.targetObject[i] != null)
				{
					this.targetObject[i].SetActive(true);
				}
			}
			// With neither flag set, the targets are activated again on every later frame.
			if (this.playEndDestroy)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
			else if (this.playEndDisable)
			{
				base.gameObject.SetActive(false);
			}
		}
	}
}
