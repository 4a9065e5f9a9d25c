/*
 * On Start, either sets the local scale to size or multiplies the current scale by it per axis,
 * then removes this component and leaves the GameObject.
 */
using System;
using UnityEngine;

public class SpriteInitScale : MonoBehaviour
{
	public Vector3 size;

	public bool absoluteSize;

	private void Start()
	{
		if (this.absoluteSize)
		{
			base.transform.localScale = this.size;
		}
		else
		{
			// For example, size (2, 2, 1) applied to a scale of (1, 0.5, 1) gives (2, 1, 1).
			base.transform.localScale = new Vector3(base.transform.localScale.x * this.size.x, base.transform.localScale.y * this.size.y, base.transform.localScale.z * this.size.z);
		}
		UnityEngine.Object.Destroy(this);
	}

	private void Update()
	{
	}
}
