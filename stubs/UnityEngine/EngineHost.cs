// The player loop of the Unity engine stand-in (Unity engine, not rebuilt): the host steps it frame by frame; it sends the lifecycle
// messages, runs coroutines and Invoke, destroys objects at the end of the frame and loads the scenes that the host builds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		public partial class InvokeEntry
		{
			public string method;
			public float at;
			public float rate;
		}

		private class PendingDestroy
		{
			public Object target;
			public float at;
		}

		private static readonly List<GameObject> s_Objects = new List<GameObject>();
		private static readonly List<PendingDestroy> s_Destroy = new List<PendingDestroy>();
		private static readonly List<AsyncOperation> s_Loads = new List<AsyncOperation>();
		private static readonly Dictionary<string, int> s_LevelIndex = new Dictionary<string, int>();
		private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		/// <summary>Builds the root objects of a scene by name; set by the host that plays Unity's part.</summary>
		public static Action<string> SceneBuilder;

		/// <summary>Exceptions that the game's messages threw (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		// ___ host controls

		/// <summary>Clears the world: every object, pending load and the clock.</summary>
		public static void Reset()
		{
			foreach (GameObject g in Roots().ToList()) DestroyNow(g);
			s_Objects.Clear();
			s_Destroy.Clear();
			s_Loads.Clear();
			Exceptions.Clear();
			AssetBundle.UnloadAll();
			Time.Reset();
			Input.Reset();
			Application.ResetLevel();
		}

		/// <summary>Opens the first scene, as the player does at launch.</summary>
		public static void StartScene(string name)
		{
			BuildScene(name, false);
		}

		/// <summary>One frame: Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, OnGUI, scene loads, end of frame.</summary>
		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			Input.BeginFrame();

			List<MonoBehaviour> live = Behaviours().ToList();
			foreach (MonoBehaviour b in live) if (IsLive(b) && !b.m_Started) CallStart(b);
			// Unlike Unity, FixedUpdate here runs exactly once per Step whatever the deltaTime.
			// Unity calls it zero or more times a frame, depending on the fixed timestep.
			foreach (MonoBehaviour b in Behaviours().ToList()) if (IsLive(b) && b.m_Started) Call(b, "FixedUpdate", null);
			foreach (MonoBehaviour b in Behaviours().ToList()) if (IsLive(b) && b.m_Started) Call(b, "Update", null);
			foreach (MonoBehaviour b in AllBehaviours().ToList()) RunCoroutines(b, false);
			foreach (MonoBehaviour b in AllBehaviours().ToList()) RunInvokes(b);
			foreach (MonoBehaviour b in Behaviours().ToList()) if (IsLive(b) && b.m_Started) Call(b, "LateUpdate", null);
			foreach (MonoBehaviour b in Behaviours().ToList()) if (IsLive(b) && b.m_Started) Call(b, "OnGUI", null);

			foreach (AsyncOperation op in s_Loads.ToList())
			{
				if (op.m_StartFrame >= Time.frameCount) continue;
				s_Loads.Remove(op);
				op.m_Complete();
				op.progress = 1f;
				op.isDone = true;
			}

			foreach (MonoBehaviour b in AllBehaviours().ToList()) RunCoroutines(b, true);

			foreach (PendingDestroy d in s_Destroy.ToList())
			{
				if (d.at > Time.time) continue;
				s_Destroy.Remove(d);
				DestroyNow(d.target);
			}
			Input.EndFrame();
		}

		/// <summary>Steps frames until the condition holds or the game time runs out; true if it held.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds, float deltaTime = 1f / 30f)
		{
			float end = Time.unscaledTime + maxSeconds;
			while (!condition())
			{
				if (Time.unscaledTime >= end) return false;
				Step(deltaTime);
			}
			return true;
		}

		/// <summary>Host: lets the downloads on their way come in (at most that long), as a fast network would between two frames.</summary>
		public static void AwaitDownloads(float maxSeconds)
		{
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			while (WWW.s_InFlight > 0 && watch.Elapsed.TotalSeconds < maxSeconds) System.Threading.Thread.Sleep(1);
		}

		public static void Run(float seconds, float deltaTime = 1f / 30f)
		{
			float end = Time.unscaledTime + seconds;
			while (Time.unscaledTime < end - 1e-4f) Step(deltaTime);
		}

		// ___ scenes

		internal static AsyncOperation LoadScene(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			op.m_StartFrame = Time.frameCount;
			op.m_Complete = () => BuildScene(name, additive);
			s_Loads.Add(op);
			return op;
		}

		private static void BuildScene(string name, bool additive)
		{
			if (!additive)
				foreach (GameObject g in Roots().Where(g => !g.m_DontDestroyOnLoad).ToList()) DestroyNow(g);
			int index;
			if (!s_LevelIndex.TryGetValue(name, out index)) s_LevelIndex[name] = index = s_LevelIndex.Count;
			Application.SetLevel(name, index);
			GameObject bundled = AssetBundle.LoadedScene(name);
			if (bundled != null) InstantiateScene(bundled);
			else if (SceneBuilder != null) SceneBuilder(name);
			else Debug.LogWarning("Scene '" + name + "' has no builder in this host");
			foreach (MonoBehaviour b in Behaviours().ToList()) Call(b, "OnLevelWasLoaded", index);
		}

		/// <summary>Puts a scene's objects, read as a prefab, into the world under the scene's own names.</summary>
		public static GameObject InstantiateScene(Object prefab)
		{
			GameObject root = (GameObject)Object.Instantiate(prefab);
			root.name = prefab.name;
			return root;
		}

		// ___ registry

		internal static void Register(GameObject g) { s_Objects.Add(g); }

		internal static IEnumerable<GameObject> AllObjects() { return s_Objects.Where(g => !g.m_Destroyed); }

		internal static IEnumerable<GameObject> Roots() { return AllObjects().Where(g => g.transform.parent == null); }

		private static IEnumerable<MonoBehaviour> AllBehaviours()
		{
			return AllObjects().SelectMany(g => g.m_Components).OfType<MonoBehaviour>().Where(b => !b.m_Destroyed);
		}

		private static IEnumerable<MonoBehaviour> Behaviours()
		{
			return AllBehaviours().Where(b => b.m_Enabled && b.gameObject.activeInHierarchy);
		}

		private static bool IsLive(MonoBehaviour b) { return !b.m_Destroyed && b.m_Enabled && b.gameObject.activeInHierarchy; }

		internal static IEnumerable<Object> FindAll(Type type)
		{
			if (type == typeof(GameObject)) return AllObjects().Where(g => g.activeInHierarchy).Cast<Object>();
			return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components)
				.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).m_Enabled)).Cast<Object>();
		}

		// ___ lifecycle

		internal static void ComponentAdded(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || !c.gameObject.activeInHierarchy) return;
			EnsureAwake(b);
			if (b.m_Enabled && !b.m_Destroyed) CallEnable(b);
		}

		/// <summary>Awake then OnEnable for each component of a new hierarchy, as Instantiate does.</summary>
		internal static void AwakeHierarchy(GameObject root)
		{
			foreach (GameObject g in root.Subtree().ToList())
				if (g.activeInHierarchy) g.Activated();
		}

		internal static void EnsureAwake(Behaviour b)
		{
			if (b.m_Awoken) return;
			b.m_Awoken = true;
			Call(b, "Awake", null);
		}

		internal static void CallEnable(Behaviour b)
		{
			if (b.m_EnableCalled || b.m_Destroyed) return;
			b.m_EnableCalled = true;
			Call(b, "OnEnable", null);
		}

		internal static void CallDisable(Behaviour b)
		{
			if (!b.m_EnableCalled) return;
			b.m_EnableCalled = false;
			Call(b, "OnDisable", null);
		}

		private static void CallStart(MonoBehaviour b)
		{
			b.m_Started = true;
			IEnumerator e = Call(b, "Start", null) as IEnumerator;
			if (e != null) StartCoroutine(b, e, "Start");
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			s_Destroy.Add(new PendingDestroy { target = obj, at = Time.time + t });
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> subtree = go.Subtree().ToList();
				foreach (GameObject g in subtree) g.Deactivated();
				foreach (GameObject g in subtree)
					foreach (Component c in g.m_Components.ToList()) DestroyComponent(c);
				foreach (GameObject g in subtree) g.m_Destroyed = true;
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				s_Objects.RemoveAll(g => g.m_Destroyed);
				return;
			}
			Component comp = obj as Component;
			if (comp != null && !(comp is Transform))
			{
				Behaviour b = comp as Behaviour;
				if (b != null) CallDisable(b);
				if (comp is MonoBehaviour) ((MonoBehaviour)comp).StopAllCoroutines();
				DestroyComponent(comp);
				comp.gameObject.m_Components.Remove(comp);
				return;
			}
			obj.m_Destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			Behaviour b = c as Behaviour;
			if (b != null && b.m_Awoken) Call(b, "OnDestroy", null);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) { mb.StopAllCoroutines(); mb.m_Invokes.Clear(); }
			c.m_Destroyed = true;
		}

		// ___ messages

		private static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			string key = type.FullName + "::" + name + "/" + withArg;
			MethodInfo m;
			if (s_Methods.TryGetValue(key, out m)) return m;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && m == null; t = t.BaseType)
			{
				MethodInfo[] found = t.GetMethods(flags).Where(x => x.Name == name && x.GetParameters().Length <= 1).ToArray();
				m = found.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? found.FirstOrDefault();
			}
			s_Methods[key] = m;
			return m;
		}

		/// <summary>Calls a message on a component if it has one; returns what the method returned.</summary>
		internal static object Call(Component c, string name, object arg)
		{
			object result;
			Invoke(c, name, arg, arg != null, out result);
			return result;
		}

		internal static bool Invoke(Component c, string name, object arg, bool withArg)
		{
			object result;
			return Invoke(c, name, arg, withArg, out result);
		}

		private static bool Invoke(Component c, string name, object arg, bool withArg, out object result)
		{
			result = null;
			MethodInfo m = FindMethod(c.GetType(), name, withArg);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
			try
			{
				result = m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
			return true;
		}

		internal static void LogException(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		// ___ coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine(owner, routine, methodName);
			if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.m_Done = true;
				return co;
			}
			owner.m_Coroutines.Add(co);
			co.MoveNext();
			return co;
		}

		private static void RunCoroutines(MonoBehaviour b, bool endOfFrame)
		{
			foreach (Coroutine co in b.m_Coroutines.ToList())
			{
				if (co.m_Done || co.m_Frame == Time.frameCount && !endOfFrame) continue;
				if (co.Ready(endOfFrame)) co.MoveNext();
			}
		}

		private static void RunInvokes(MonoBehaviour b)
		{
			foreach (InvokeEntry i in b.m_Invokes.ToList())
			{
				if (i.at > Time.time || b.m_Destroyed) continue;
				if (i.rate > 0f) i.at += i.rate; else b.m_Invokes.Remove(i);
				Call(b, i.method, null);
			}
		}
	}
}
