/*
 * Destroys the GameObject once its local position touches or passes any of the four bounds, with y
 * growing upward. All bounds default to zero, which destroys it on the first frame.
 */
using System;
using UnityEngine;

public class SpriteFrameOut : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		if (base.gameObject.transform.localPosition.x <= this.left || base.gameObject.transform.localPosition.x >= this.right || base.gameObject.transform.localPosition.y >= this.top || base.gameObject.transform.localPosition.y <= this.bottom)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public float left;

	public float top;

	public float right;

	public float bottom;
}
