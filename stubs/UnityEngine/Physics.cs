// Stand-in for Unity's physics (Unity engine, not rebuilt): no physics world runs here, so nothing moves or collides and a sweep
// hits nothing; a ray tests the world bounds of the active colliders in its layer mask, nearest first (Collider.Raycast); colliders,
// contacts and planes keep the values that the code gives them, with real math.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2 }

	public static partial class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }

		public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit hit; return Raycast(ray, out hit, maxDistance, layerMask); }

		public static bool Raycast(Ray ray, float maxDistance) { RaycastHit hit; return Raycast(ray, out hit, maxDistance, DefaultRaycastLayers); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(origin, direction, maxDistance, DefaultRaycastLayers); }

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				RaycastHit hit;
				if (collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0 && collider.Raycast(ray, out hit, maxDistance)) hits.Add(hit);
			}
			// Sorted nearest first here, unlike Unity, whose RaycastAll gives its hits in no set
			// order, so Raycast above takes the nearest hit either way.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }

		/// <summary>
		/// Always empty here, unlike Unity, which sweeps a sphere of this radius along the ray and
		/// reports what it touches.
		/// </summary>
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance, int layerMask) { return new RaycastHit[0]; }

		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance) { return SphereCastAll(ray, radius, maxDistance, DefaultRaycastLayers); }

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { RaycastHit hit; return Linecast(start, end, out hit, layerMask); }

		public static bool Linecast(Vector3 start, Vector3 end) { return Linecast(start, end, DefaultRaycastLayers); }

		/// <summary>
		/// Always empty here, unlike Unity, which returns the colliders in the mask that touch the
		/// sphere.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return new Collider[0]; }

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, DefaultRaycastLayers); }

		// Nothing collides here: the pair is kept as the code sets it.
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null) throw new NullReferenceException("IgnoreCollision: a collider is null");
			if (ignore) { collider1.m_Ignored.Add(collider2); collider2.m_Ignored.Add(collider1); }
			else { collider1.m_Ignored.Remove(collider2); collider2.m_Ignored.Remove(collider1); }
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }

		public static bool GetIgnoreCollision(Collider collider1, Collider collider2)
		{
			return collider1 != null && collider2 != null && collider1.m_Ignored.Contains(collider2);
		}
	}

	public partial struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;
	}

	// What OnCollisionEnter/Stay/Exit receive; no physics world sends one here, a caller can build one.
	public partial class Collision
	{
		public Vector3 relativeVelocity { get; set; }
		public Rigidbody rigidbody { get; set; }
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public Transform transform { get { return collider != null ? collider.transform : rigidbody != null ? rigidbody.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : rigidbody != null ? rigidbody.gameObject : null; } }
	}

	public partial class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}

	public partial class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
	}

	public partial class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }
	}

	public partial struct Plane
	{
		private Vector3 m_Normal;
		private float m_Distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			m_Normal = inNormal.normalized;
			m_Distance = -Vector3.Dot(m_Normal, inPoint);
		}

		public Plane(Vector3 inNormal, float d)
		{
			m_Normal = inNormal.normalized;
			m_Distance = d;
		}

		public Plane(Vector3 a, Vector3 b, Vector3 c)
		{
			m_Normal = Vector3.Cross(b - a, c - a).normalized;
			m_Distance = -Vector3.Dot(m_Normal, a);
		}

		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }

		public float GetDistanceToPoint(Vector3 inPt) { return Vector3.Dot(m_Normal, inPt) + m_Distance; }

		public bool GetSide(Vector3 inPt) { return GetDistanceToPoint(inPt) > 0f; }

		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, m_Normal);
			float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
			if (Mathf.Approximately(vdot, 0f)) { enter = 0f; return false; }
			enter = ndot / vdot;
			return enter > 0f;
		}
	}
}
