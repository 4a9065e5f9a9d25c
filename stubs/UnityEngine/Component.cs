// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine, not rebuilt): lifecycle messages, coroutines and Invoke run by EngineHost's player loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }

		public override string name
		{
			get { return m_GameObject == null ? base.name : m_GameObject.name; }
			set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
		}


		// Unity 4's shortcuts to a sibling component.
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.SendMessageUpwards(methodName, value, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, options); }
	}

	public partial class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		internal bool m_Awoken;
		internal bool m_EnableCalled;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy) return;
				if (value) { EngineHost.EnsureAwake(this); EngineHost.CallEnable(this); }
				else EngineHost.CallDisable(this);
			}
		}
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool m_Started;
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
		internal readonly List<EngineHost.InvokeEntry> m_Invokes = new List<EngineHost.InvokeEntry>();

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r = EngineHost.Call(this, methodName, value);
			IEnumerator e = r as IEnumerator;
			if (e == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return EngineHost.StartCoroutine(this, e, methodName);
		}

		public void StopCoroutine(string methodName) { m_Coroutines.FindAll(c => c.m_MethodName == methodName).ForEach(c => c.Stop()); }

		public void StopCoroutine(IEnumerator routine) { m_Coroutines.FindAll(c => c.m_Routine == routine).ForEach(c => c.Stop()); }

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }

		public void StopAllCoroutines() { new List<Coroutine>(m_Coroutines).ForEach(c => c.Stop()); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			m_Invokes.Add(new EngineHost.InvokeEntry { method = methodName, at = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke() { m_Invokes.Clear(); }

		public void CancelInvoke(string methodName) { m_Invokes.RemoveAll(i => i.method == methodName); }

		public bool IsInvoking(string methodName) { return m_Invokes.Exists(i => i.method == methodName); }

		public bool IsInvoking() { return m_Invokes.Count > 0; }
	}
}
