/*
 * Each frame, rotates the object about Z so that its local up axis points along its latest local
 * movement.
 */
using UnityEngine;

public class SpriteRotateYFoward : MonoBehaviour
{
	public Vector3 oldPosition;

	private void Start()
	{
		this.oldPosition = base.transform.localPosition;
	}

	private void Update()
	{
		Vector3 move = base.transform.localPosition - this.oldPosition;
		// Moving along +x gives 0 degrees, so z becomes -90. The -90 turns the up axis, rather
		// than the right axis, toward the motion.
		float angle = Mathf.Atan2(move.y, move.x) * 57.29578f;
		// With no movement, the rotation is left unchanged.
		if (move.x != 0f || move.y != 0f)
		{
			base.transform.localRotation = Quaternion.Euler(new Vector3(base.transform.localEulerAngles.x, base.transform.localEulerAngles.y, angle - 90f));
		}
		this.oldPosition = base.transform.localPosition;
	}
}
