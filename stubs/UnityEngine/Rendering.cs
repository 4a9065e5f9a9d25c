// Stand-in for Unity's rendering and animation types (Unity engine, not rebuilt): lights, line renderers, projectors, render textures,
// shaders, scene settings and animation states keep the state that the code sets and reads; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public enum ColorSpace { Uninitialized = -1, Gamma = 0, Linear = 1 }

	public enum LightmapsMode { Single = 0, Dual = 1, Directional = 2 }

	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public partial class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
	}

	public partial class LineRenderer : Renderer
	{
		private Vector3[] m_Positions = new Vector3[2];

		public bool useWorldSpace { get; set; } = true;

		public int positionCount
		{
			get { return m_Positions.Length; }
			set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
		}

		public void SetVertexCount(int count) { positionCount = count; }

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length) throw new IndexOutOfRangeException("LineRenderer.SetPosition: index out of bounds");
			m_Positions[index] = position;
		}

		public Vector3 GetPosition(int index) { return m_Positions[index]; }

		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }

		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }

		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
	}

	public partial class Projector : Behaviour
	{
		public Material material { get; set; }
		public float nearClipPlane { get; set; } = 0.1f;
		public float farClipPlane { get; set; } = 100f;
		public float fieldOfView { get; set; } = 60f;
		public float aspectRatio { get; set; } = 1f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 10f;
		public int ignoreLayers { get; set; }
	}

	public partial class Shader : Object
	{
		// Shaders are compiled by the Unity editor: any name answers a blank shader that can do nothing.
		public static Shader Find(string name) { return new Shader { name = name }; }

		public bool isSupported { get { return false; } }
	}

	public partial class RenderTexture : Texture
	{
		public int width { get; set; }
		public int height { get; set; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		private bool m_Created;

		internal RenderTexture() { }

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

		// One texel: 1/width, 1/height, width, height.
		public Vector4 texelSize
		{
			get { return new Vector4(width == 0 ? 0f : 1f / width, height == 0 ? 0f : 1f / height, width, height); }
		}

		public bool Create() { m_Created = true; return true; }

		public bool IsCreated() { return m_Created; }

		public void Release() { m_Created = false; }

		public static RenderTexture active { get; set; }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }

		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }

		public static void ReleaseTemporary(RenderTexture temp) { if (temp != null) temp.Release(); }
	}

	public partial class LightProbes : Object { }

	public static partial class Graphics
	{
		// No device draws: a copy through a material leaves the destination as it was.
		public static void Blit(Texture source, RenderTexture dest) { }

		public static void Blit(Texture source, RenderTexture dest, Material mat) { }

		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
	}

	public static partial class Gizmos
	{
		// Gizmos are drawn in the editor's scene view only: here the colour is kept and a line draws nothing.
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }

		public static void DrawWireSphere(Vector3 center, float radius) { }

		public static void DrawSphere(Vector3 center, float radius) { }

		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public static partial class GeometryUtility
	{
		// The six planes of a camera's view (left, right, bottom, top, near, far), normals pointing inwards.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Transform t = camera.transform;
			Vector3 p = t.position, f = t.forward, r = t.right, u = t.up;
			Plane[] planes = new Plane[6];
			Vector3 nearCenter = p + f * camera.nearClipPlane, farCenter = p + f * camera.farClipPlane;
			if (camera.orthographic)
			{
				float hh = camera.orthographicSize, hw = hh * camera.aspect;
				planes[0] = new Plane(r, p - r * hw);
				planes[1] = new Plane(-r, p + r * hw);
				planes[2] = new Plane(u, p - u * hh);
				planes[3] = new Plane(-u, p + u * hh);
			}
			else
			{
				float tan = Mathf.Sin(camera.fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
				float hh = tan, hw = tan * camera.aspect;
				// corners of the view at distance 1
				Vector3 tl = f + u * hh - r * hw, tr = f + u * hh + r * hw, bl = f - u * hh - r * hw, br = f - u * hh + r * hw;
				planes[0] = new Plane(Vector3.Cross(tl, bl).normalized, p);
				planes[1] = new Plane(Vector3.Cross(br, tr).normalized, p);
				planes[2] = new Plane(Vector3.Cross(bl, br).normalized, p);
				planes[3] = new Plane(Vector3.Cross(tr, tl).normalized, p);
			}
			planes[4] = new Plane(f, nearCenter);
			planes[5] = new Plane(-f, farCenter);
			return planes;
		}

		// True when the box is inside or crosses every plane.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane plane in planes)
			{
				Vector3 n = plane.normal, e = bounds.extents;
				float r = e.x * Mathf.Abs(n.x) + e.y * Mathf.Abs(n.y) + e.z * Mathf.Abs(n.z);
				if (plane.GetDistanceToPoint(bounds.center) + r < 0f) return false;
			}
			return true;
		}
	}

	// One clip's playback in an Animation. Clips are made in the Unity editor; a clip's time runs with the game time while it plays,
	// and a clip of no length (every clip here unless a prefab gives one) is done at once.
	public partial class AnimationState
	{
		internal Animation m_Animation;
		private float m_Time;
		private float m_SetAt;
		private bool m_Enabled;

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }

		public bool enabled
		{
			get { return m_Enabled; }
			set { float t = time; m_Enabled = value; time = t; }
		}

		public float length { get { return clip != null ? clip.length : 0f; } }

		// While enabled the time runs with the scaled game time.
		public float time
		{
			get { return m_Enabled ? m_Time + (Time.time - m_SetAt) * speed : m_Time; }
			set { m_Time = value; m_SetAt = Time.time; }
		}

		public float normalizedTime
		{
			get { float l = length; return l > 0f ? time / l : 0f; }
			set { time = value * length; }
		}

		// Still playing: enabled, and looping or not yet at the end of its clip.
		internal bool running
		{
			get
			{
				if (!m_Enabled) return false;
				WrapMode w = wrapMode != WrapMode.Default ? wrapMode : clip != null ? clip.wrapMode : WrapMode.Default;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
				return time < length;
			}
		}
	}
}
