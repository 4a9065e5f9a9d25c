/*
 * Spins the object at angleSpeed degrees per second on each axis and writes the accumulated Euler
 * angles to its local rotation.
 */
using UnityEngine;

public class SpriteEndlessRotation : MonoBehaviour
{
	public Vector3 angleSpeed = Vector3.zero;

	private Vector3 angle = Vector3.zero;

	public void Start()
	{
	}

	private void Update()
	{
		float deltaTime = Time.deltaTime;
		this.angle += this.angleSpeed * deltaTime;
		// The remainder keeps each angle within (-360, 360) so it cannot grow without bound; C# %
		// keeps the sign, so negative speeds give negative angles.
		this.angle.x = this.angle.x % 360f;
		this.angle.y = this.angle.y % 360f;
		this.angle.z = this.angle.z % 360f;
		base.gameObject.transform.localRotation = Quaternion.Euler(this.angle);
	}
}
