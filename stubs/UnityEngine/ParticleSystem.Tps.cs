// Stand-in for UnityEngine.ParticleSystem (Unity engine, not rebuilt): plays, emits, simulates and clears as the TPS battle asks, keeping
// its time and particle count; nothing is drawn. Its duration comes from the effect's asset, so here it is nothing unless set: a
// system that does not loop is done at once.
namespace UnityEngine
{
	public partial class ParticleSystem
	{
		private bool m_Playing;
		private float m_Time;
		private float m_SetAt;

		public bool playOnAwake { get; set; } = true;
		public float playbackSpeed { get; set; } = 1f;
		public float duration { get; set; }
		public bool loop { get; set; }
		public int particleCount { get; private set; }

		public float time
		{
			get { return m_Playing ? m_Time + (Time.time - m_SetAt) * playbackSpeed : m_Time; }
			set { m_Time = value; m_SetAt = Time.time; }
		}

		public bool isPlaying { get { return m_Playing && (loop || time < duration); } }

		public bool isStopped { get { return !isPlaying; } }

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			if (!isPlaying) time = 0f;
			m_Playing = true;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false);
		}

		public void Stop() { Stop(true); }

		public void Stop(bool withChildren)
		{
			time = time;
			m_Playing = false;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Stop(false);
		}

		public void Clear() { Clear(true); }

		public void Clear(bool withChildren)
		{
			particleCount = 0;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Clear(false);
		}

		public void Emit(int count) { particleCount += count; }

		// Moves the system on by t seconds (restarting it first), leaving it paused, as Unity does.
		public void Simulate(float t) { Simulate(t, true, true); }

		public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }

		public void Simulate(float t, bool withChildren, bool restart)
		{
			if (restart) { m_Time = 0f; particleCount = 0; }
			m_Playing = false;
			m_Time += t;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Simulate(t, false, restart);
		}

		private System.Collections.Generic.IEnumerable<ParticleSystem> Children()
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
				if (p != this) yield return p;
		}
	}
}
