// Stand-in for UnityEngine.Rigidbody (Unity engine, not rebuilt): the settings that the TPS battle sets and reads; forces change the
// velocity as physics would, but no physics world moves the body here.
namespace UnityEngine
{
	public partial class Rigidbody
	{
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public CollisionDetectionMode collisionDetectionMode { get; set; }

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
				case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
				default: velocity += force * Time.deltaTime / mass; break;
			}
		}

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		// Unity's rule: the torque part is left out, as nothing turns here.
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }

		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }

		// A push away from the centre of the blast, falling off linearly to nothing at the radius (Unity's rule).
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 dir = transform.position - from;
			float dist = dir.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			AddForce((dist > 0f ? dir / dist : Vector3.up) * explosionForce * scale, mode);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
		}
	}
}
