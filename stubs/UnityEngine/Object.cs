// Stand-in for UnityEngine.Object (Unity engine, not rebuilt): names, ids, destroyed-object null semantics, Instantiate, Destroy and Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class Object
	{
		private static int s_NextId;
		private readonly int m_InstanceId = ++s_NextId;
		private string m_Name = string.Empty;
		internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object)) return false;
			return this == o;
		}

		public override int GetHashCode() { return m_InstanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// ___ Instantiate

		public static Object Instantiate(Object original)
		{
			if (original is GameObject) return Cloner.Clone((GameObject)original, null);
			if (original is Component)
			{
				GameObject go = Cloner.Clone(((Component)original).gameObject, null);
				return go.GetComponent(original.GetType());
			}
			if (original is ScriptableObject) return Cloner.CloneAsset(original);
			// Any other kind of Object, such as a Material or Texture, also throws here, unlike
			// Unity, which copies it.
			throw new ArgumentException("The Object you want to instantiate is null.");
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate(original);
			Transform t = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
			t.position = position;
			t.rotation = rotation;
			return o;
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			Object o = Instantiate(original);
			Transform t = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
			t.SetParent(parent, false);
			return o;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		// ___ Destroy

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineHost.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			EngineHost.DestroyNow(obj);
		}

		/// <summary>
		/// The flag is ignored here, unlike Unity, which refuses to destroy an asset unless it is
		/// true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		// ___ Find

		public static Object FindObjectOfType(Type type)
		{
			return EngineHost.FindAll(type).FirstOrDefault();
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = EngineHost.FindAll(type).ToList();
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return EngineHost.FindAll(typeof(T)).Cast<T>().ToArray(); }
	}

	public partial class ScriptableObject : Object
	{
		/// <summary>
		/// Only the constructor runs here, unlike Unity, which also calls the new object's Awake
		/// and OnEnable.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}
}
