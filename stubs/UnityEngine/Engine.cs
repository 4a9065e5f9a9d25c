// Plain stand-ins for the parts of the Unity engine that drive a device (cameras, audio, animation, asset bundles, the Android bridge,
// the immediate-mode GUI, Game Center): they keep the state that the code sets and answer as a machine with no such device would.
using System;

namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3((position.x / Screen.width - rect.x) / rect.width, (position.y / Screen.height - rect.y) / rect.height, position.z);
		}
	}

	public partial class AudioListener : Behaviour { }

	public partial class Animation : Behaviour
	{
		// Clips are made in the Unity editor: here a clip plays by name and is done at once, nothing moves.
		private string m_Playing;
		private int m_PlayedFrame = -1;

		[SerializeField] private AnimationClip m_Animation;   // the default clip, as Unity serializes it
		public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }
		public bool playAutomatically { get; set; } = true;

		public bool Play(string animation)
		{
			m_Playing = animation;
			m_PlayedFrame = Time.frameCount;
			return true;
		}

		// The form that OBMEREX_PopupController calls: reverse plays the clip from its end.
		public bool Play(string animation, bool reverse) { return Play(animation); }

		public bool Play() { return clip != null && Play(clip.name); }

		public void Stop()
		{
			m_Playing = null;
			m_States.ForEach(x => x.enabled = false);
		}

		public void Rewind() { }

		// Played in this frame, or still running: its state (looping, or with a length that a prefab gives), else a looping wrap mode.
		public bool IsPlaying(string name)
		{
			if (m_Playing == name && m_PlayedFrame == Time.frameCount) return true;
			AnimationState s = m_States.Find(x => x.name == name && x.enabled);
			if (s != null) return s.running;
			return m_Playing == name && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong);
		}
	}

	public partial class AnimationClip : Object { }

	public partial class Texture : Object { }

	public partial class Texture2D : Texture { }

	public partial class Material : Object { }

	public partial class AssetBundle : Object
	{
		private readonly byte[] m_Bytes;
		public AssetBundle(byte[] bytes) { m_Bytes = bytes; s_Loaded.Add(this); }

		// A bundle built by the Unity editor cannot be read here; a bundle in the stand-in's plain form can (AssetBundle.Tps.cs).
		public bool Contains(string name) { return Entry(name) != null; }
		public Object Load(string name, Type type) { return Read(name, type); }
		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Read(name, type), isDone = true, progress = 1f }; }
		public void Unload(bool unloadAllLoadedObjects) { s_Loaded.Remove(this); }
	}

	public partial class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static partial class Caching
	{
		public static bool ready { get { return true; } }
		public static bool IsVersionCached(string url, int version) { return false; }
		public static bool MarkAsUsed(string url, int version) { return false; }
	}

	public partial class AndroidJavaObject : IDisposable
	{
		// No Java VM runs here: a call answers an empty Java object, or the default of any other type.
		public AndroidJavaObject(string className, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(); }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(); }
		private static T Answer<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("java/lang/Object") : default(T); }
		public void Dispose() { }
	}

	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public sealed partial class GUILayoutOption { }

	public static partial class GUI
	{
		public static Color color { get; set; } = Color.white;
	}

	public static partial class GUILayout
	{
		public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
	}
}

namespace UnityEngine
{
	public partial class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
	}

	public partial class Collider : Component { }

	public partial class BoxCollider : Collider
	{
		// serialized as in Unity, so that a prefab gives the box and Instantiate copies it
		[SerializeField] private Vector3 m_Center;
		[SerializeField] private Vector3 m_Size = Vector3.one;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
	}

	public partial struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public partial struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
	}

	public partial class Animator : Behaviour { }

	public partial class ParticleSystem : Component { }

	public partial class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		// the material given in the editor: a prefab sets it as "m_Material" (blank art), and Instantiate copies it
		[SerializeField] private Material m_Material;
		public Material material { get { return m_Material; } set { m_Material = value; } }
	}

	public partial class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}

	public static partial class GL
	{
		public static bool wireframe { get; set; }
	}

	public partial class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}
}

namespace UnityEngine
{
	public partial class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int vertexCount { get { return vertices.Length; } }
		public Color[] colors { get; set; } = new Color[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			colors = new Color[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}

		public void RecalculateNormals() { }
	}

	public partial class MeshFilter : Component
	{
		private Mesh m_Mesh;

		// As in Unity: with no mesh assigned, a new empty mesh is made and assigned.
		public Mesh mesh
		{
			get { return m_Mesh ?? (m_Mesh = new Mesh()); }
			set { m_Mesh = value; }
		}
	}

	public partial class MeshRenderer : Renderer { }
}
