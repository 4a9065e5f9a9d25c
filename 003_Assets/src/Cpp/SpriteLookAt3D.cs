/*
 * Each frame turns the object toward targetPosition, taken relative to its parent's world
 * position, so the object needs a parent.
 */
using UnityEngine;

public class SpriteLookAt3D : MonoBehaviour
{
	public Vector3 targetPosition;

	private void Start()
	{
	}

	private void Update()
	{
		Vector3 position = base.transform.parent.transform.position;
		base.transform.LookAt(this.targetPosition + position);
		// The extra -90 degree turn about local Y makes the object's local X axis, not Z, face the
		// target.
		base.transform.localRotation *= Quaternion.Euler(new Vector3(0f, -90f, 0f));
	}
}
