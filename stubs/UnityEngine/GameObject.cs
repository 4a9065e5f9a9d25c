// Stand-in for UnityEngine.GameObject (Unity engine, not rebuilt): components, activation, messages and lookups on a real hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroyOnLoad;
		internal bool m_IsAsset;          // a prefab read by Resources: not in the scene, never updated
		private Transform m_Transform;

		/// <summary>
		/// Any int is kept as the layer here, with no range check; Unity accepts only 0 to 31 and
		/// logs an error for other values.
		/// </summary>
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_IsAsset = asset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset) EngineHost.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool isStatic { get; set; }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Transform transform { get { return m_Transform; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed || m_IsAsset) return false;
				Transform p = m_Transform.parent;
				return m_ActiveSelf && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			List<GameObject> subtree = Subtree().ToList();
			List<bool> before = subtree.Select(g => g.activeInHierarchy).ToList();
			m_ActiveSelf = value;
			for (int i = 0; i < subtree.Count; i++)
			{
				bool now = subtree[i].activeInHierarchy;
				if (now == before[i]) continue;
				if (now) subtree[i].Activated(); else subtree[i].Deactivated();
			}
		}

		internal IEnumerable<GameObject> Subtree()
		{
			yield return this;
			foreach (Transform c in m_Transform.m_Children.ToList())
				foreach (GameObject g in c.gameObject.Subtree()) yield return g;
		}

		internal void Activated()
		{
			foreach (Component c in m_Components.ToList())
			{
				if (!(c is Behaviour) || c.m_Destroyed || !activeInHierarchy) continue;
				Behaviour b = (Behaviour)c;
				EngineHost.EnsureAwake(b);
				if (b.m_Enabled) EngineHost.CallEnable(b);
			}
		}

		internal void Deactivated()
		{
			foreach (Component c in m_Components.ToList())
			{
				Behaviour b = c as Behaviour;
				if (b == null) continue;
				EngineHost.CallDisable(b);
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null) mb.StopAllCoroutines();
			}
		}

		// ___ components

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = CreateComponent(type);
			EngineHost.ComponentAdded(c);
			return c;
		}

		internal Component CreateComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.m_Type) == null) CreateComponent(required.m_Type);
			Component c = (Component)Activator.CreateInstance(type, true);
			Cloner.InitSerialized(c);
			c.m_GameObject = this;
			Transform t = c as Transform;
			if (t != null)
			{
				// A RectTransform takes the place of the object's Transform, as in Unity.
				t.m_Parent = m_Transform.m_Parent;
				if (t.m_Parent != null) t.m_Parent.m_Children[t.m_Parent.m_Children.IndexOf(m_Transform)] = t;
				t.m_Children.AddRange(m_Transform.m_Children);
				foreach (Transform child in t.m_Children) child.m_Parent = t;
				t.localPosition = m_Transform.localPosition;
				t.localRotation = m_Transform.localRotation;
				t.localScale = m_Transform.localScale;
				m_Components[m_Components.IndexOf(m_Transform)] = t;
				m_Transform = t;
				return c;
			}
			m_Components.Add(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			Component c = GetComponent(typeof(T));
			return c == null ? default(T) : (T)(object)c;
		}

		public Component GetComponent(string type)
		{
			return m_Components.FirstOrDefault(c => !c.m_Destroyed && HasTypeName(c.GetType(), type));
		}

		internal static bool HasTypeName(Type t, string name)
		{
			for (; t != null; t = t.BaseType) if (t.Name == name || t.FullName == name) return true;
			return false;
		}

		public Component[] GetComponents(Type type)
		{
			return m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public T[] GetComponents<T>()
		{
			return m_Components.Where(c => !c.m_Destroyed && c is T).Cast<T>().ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public Component GetComponentInChildren(Type type)
		{
			return Subtree().Where(g => g.activeInHierarchy || g.m_IsAsset).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Subtree().Where(g => includeInactive || g.activeInHierarchy || g.m_IsAsset).SelectMany(g => g.GetComponents<T>()).ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Subtree().Where(g => includeInactive || g.activeInHierarchy || g.m_IsAsset).SelectMany(g => g.GetComponents(type)).ToArray();
		}

		/// <summary>
		/// Inactive objects on the way up are searched too here, whereas Unity's
		/// GetComponentInParent&lt;T&gt;() skips objects that are not active in the hierarchy.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		/// <summary>
		/// includeInactive is ignored, so every ancestor's components are gathered whether active
		/// or not; Unity leaves out inactive objects when it is false.
		/// </summary>
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			for (Transform t = m_Transform; t != null; t = t.parent) list.AddRange(t.gameObject.GetComponents<T>());
			return list.ToArray();
		}

		// ___ messages

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_Components.ToList())
			{
				if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
				if (EngineHost.Invoke(c, methodName, value, true)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		/// <summary>
		/// options is ignored and each object gets DontRequireReceiver, so no error is logged when
		/// nothing receives the message, unlike Unity with RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			foreach (GameObject g in Subtree().Where(g => g.activeInHierarchy).ToList())
				g.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// options is ignored in the same way, so a message with no receiver logs nothing here,
		/// while Unity logs an error under RequireReceiver.
		/// </summary>
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
				t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

		// ___ find

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				// 先頭が "/" のときはルートから、そうでなければ階層のどこからでもたどる
				foreach (GameObject root in (name.StartsWith("/") ? EngineHost.Roots() : EngineHost.AllObjects()).Where(g => g.name == parts[0] && g.activeInHierarchy))
				{
					Transform t = root.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return EngineHost.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

	}
}
