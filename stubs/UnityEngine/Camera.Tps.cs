// Stand-in for UnityEngine.Camera (Unity engine, not rebuilt): the settings that the TPS battle sets and reads, and the real projection
// between world, viewport and screen points; nothing is drawn.
namespace UnityEngine
{
	public partial class Camera
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
		public RenderTexture targetTexture { get; set; }

		private float? m_Aspect;

		// Width over height of the viewport on the screen, unless set.
		public float aspect
		{
			get
			{
				if (m_Aspect.HasValue) return m_Aspect.Value;
				float w = Screen.width * rect.width, h = Screen.height * rect.height;
				return h == 0f ? 1f : w / h;
			}
			set { m_Aspect = value; }
		}

		public void ResetAspect() { m_Aspect = null; }

		// The camera being drawn: nothing is ever drawn here.
		public static Camera current { get { return null; } }

		public void CopyFrom(Camera other)
		{
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
			fieldOfView = other.fieldOfView;
			nearClipPlane = other.nearClipPlane;
			farClipPlane = other.farClipPlane;
			orthographic = other.orthographic;
			orthographicSize = other.orthographicSize;
			depth = other.depth;
			cullingMask = other.cullingMask;
			backgroundColor = other.backgroundColor;
			targetTexture = other.targetTexture;
			rect = other.rect;
			m_Aspect = other.m_Aspect;
		}

		// No device draws: a render leaves the target as it was.
		public void Render() { }

		public void RenderWithShader(Shader shader, string replacementTag) { }

		// ___ projection (camera space: x right, y up, z forward)

		private Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }

		private Vector3 FromCamera(Vector3 local) { return transform.position + transform.rotation * local; }

		// Half the height of the view at distance z.
		private float HalfHeight(float z)
		{
			return orthographic ? orthographicSize : z * Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = ToCamera(position);
			float hh = HalfHeight(c.z), hw = hh * aspect;
			if (hh == 0f) return new Vector3(0.5f, 0.5f, c.z);
			return new Vector3(c.x / hw * 0.5f + 0.5f, c.y / hh * 0.5f + 0.5f, c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hh = HalfHeight(position.z), hw = hh * aspect;
			return FromCamera(new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3((position.x * rect.width + rect.x) * Screen.width, (position.y * rect.height + rect.y) * Screen.height, position.z);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			if (orthographic)
			{
				Vector3 o = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
				return new Ray(o, transform.forward);
			}
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
			return new Ray(transform.position, far - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}
}
