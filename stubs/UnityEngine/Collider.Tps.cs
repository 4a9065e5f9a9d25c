// Stand-in for UnityEngine.Collider (Unity engine, not rebuilt): the settings that the TPS battle sets and reads, the collider's box and a
// ray's test against it; no physics world runs here.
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

		/// <summary>Where the ray enters the collider's world bounds, within maxDistance; as in Unity, a ray that starts inside the collider
		/// does not find it.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Bounds b = bounds;
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z }, dir = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			float enter = 0f, exit = float.PositiveInfinity;
			int face = -1;
			for (int i = 0; i < 3; i++)
			{
				if (dir[i] == 0f)
				{
					if (origin[i] < lo[i] || origin[i] > hi[i]) return false;
					continue;
				}
				float t0 = (lo[i] - origin[i]) / dir[i], t1 = (hi[i] - origin[i]) / dir[i];
				if (t0 > t1) { float t = t0; t0 = t1; t1 = t; }
				if (t0 > enter) { enter = t0; face = i; }
				exit = Mathf.Min(exit, t1);
				if (enter > exit) return false;
			}
			if (face < 0 || enter > maxDistance) return false;
			float[] normal = new float[3];
			normal[face] = dir[face] > 0f ? -1f : 1f;
			hitInfo.m_Collider = this;
			hitInfo.distance = enter;
			hitInfo.point = ray.origin + ray.direction * enter;
			hitInfo.normal = new Vector3(normal[0], normal[1], normal[2]);
			return true;
		}
	}
}
