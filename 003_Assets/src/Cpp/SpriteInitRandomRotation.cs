/*
 * In Awake, sets the local rotation to DefaultRotation plus a random [0, Rand] degrees per axis,
 * then disables itself; it does nothing afterwards.
 */
using System;
using UnityEngine;

public class SpriteInitRandomRotation : MonoBehaviour
{
	public Vector3 DefaultRotation = Vector3.zero;

	public Vector3 Rand = Vector3.zero;

	private void Awake()
	{
		base.transform.localRotation = Quaternion.Euler(this.DefaultRotation + new Vector3(UnityEngine.Random.value * this.Rand.x, UnityEngine.Random.value * this.Rand.y, UnityEngine.Random.value * this.Rand.z));
		base.enabled = false;
	}
}
