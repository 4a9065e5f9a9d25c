// Stand-in for Unity's coroutines and yield instructions (Unity engine, not rebuilt): resumed by EngineHost's player loop.
using System;
using System.Collections;

namespace UnityEngine
{
	public partial class YieldInstruction { }

	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public partial class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private readonly float m_End;
		public WaitForSecondsRealtime(float time) { m_End = Time.realtimeSinceStartup + time; }
		/// <summary>
		/// The deadline is measured on the stepped clock from Time.cs, not on the wall clock as in
		/// Unity, so the wait ends only after enough frames have been stepped.
		/// </summary>
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_End; } }
	}

	public sealed partial class WaitForEndOfFrame : YieldInstruction { }

	public sealed partial class WaitForFixedUpdate : YieldInstruction { }

	public partial class AsyncOperation : YieldInstruction
	{
		internal int m_StartFrame;
		internal Action m_Complete;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public sealed partial class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Routine;
		internal readonly string m_MethodName;
		internal bool m_Done;
		internal int m_Frame;
		private object m_Wait;
		private float m_WaitUntil;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_Routine = routine;
			m_MethodName = methodName;
		}

		internal bool isDone { get { return m_Done; } }

		internal void Stop()
		{
			m_Done = true;
			m_Owner.m_Coroutines.Remove(this);
		}

		internal bool Ready(bool endOfFrame)
		{
			if (m_Wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (m_Wait == null) return true;
			if (m_Wait is WaitForSeconds) return Time.time >= m_WaitUntil;
			if (m_Wait is Coroutine) return ((Coroutine)m_Wait).m_Done;
			if (m_Wait is AsyncOperation) return ((AsyncOperation)m_Wait).isDone;
			if (m_Wait is CustomYieldInstruction) return !((CustomYieldInstruction)m_Wait).keepWaiting;
			return true;
		}

		internal void MoveNext()
		{
			m_Frame = Time.frameCount;
			bool more;
			try
			{
				more = m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				EngineHost.LogException(e);
				more = false;
			}
			if (!more || m_Owner.m_Destroyed)
			{
				Stop();
				return;
			}
			m_Wait = m_Routine.Current;
			if (m_Wait is WaitForSeconds) m_WaitUntil = Time.time + ((WaitForSeconds)m_Wait).m_Seconds;
			else if (m_Wait is IEnumerator && !(m_Wait is CustomYieldInstruction))
				m_Wait = EngineHost.StartCoroutine(m_Owner, (IEnumerator)m_Wait, null);
			if (m_Wait is Coroutine && ((Coroutine)m_Wait).m_Done) MoveNext();
		}
	}
}
