// Stand-in for UnityEngine.Collider (Unity engine, not rebuilt): the settings that the TPS battle sets and reads and the collider's box;
// no physics world runs here.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Collider
	{
		internal readonly HashSet<Collider> m_Ignored = new HashSet<Collider>();

		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		// The world-space box around the collider's shape (axis-aligned, from its center and size).
		public Bounds bounds
		{
			get
			{
				Vector3 center = Vector3.zero, size = Vector3.zero;
				BoxCollider box = this as BoxCollider;
				SphereCollider sphere = this as SphereCollider;
				CapsuleCollider capsule = this as CapsuleCollider;
				if (box != null) { center = box.center; size = box.size; }
				else if (sphere != null) { center = sphere.center; size = Vector3.one * sphere.radius * 2f; }
				else if (capsule != null) { center = capsule.center; size = Vector3.one * Mathf.Max(capsule.radius * 2f, capsule.height); }
				Vector3 s = transform.lossyScale;
				size = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z));
				Vector3 r = transform.rotation * new Vector3(size.x, 0, 0), u = transform.rotation * new Vector3(0, size.y, 0), f = transform.rotation * new Vector3(0, 0, size.z);
				Vector3 extent = new Vector3(Mathf.Abs(r.x) + Mathf.Abs(u.x) + Mathf.Abs(f.x), Mathf.Abs(r.y) + Mathf.Abs(u.y) + Mathf.Abs(f.y), Mathf.Abs(r.z) + Mathf.Abs(u.z) + Mathf.Abs(f.z));
				return new Bounds(transform.TransformPoint(center), extent);
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
	}
}
