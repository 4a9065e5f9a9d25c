// Stand-in for UnityEngine.Animation (Unity engine, not rebuilt): the clips and their states that the TPS battle adds, plays, cross-fades,
// seeks and reads; nothing moves, a state's time runs with the game time (see AnimationState).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Animation : IEnumerable
	{
		private readonly List<AnimationState> m_States = new List<AnimationState>();

		public WrapMode wrapMode { get; set; }

		public bool animatePhysics { get; set; }

		// A state by name; missing art is a blank placeholder, so an unknown name gets a clip of no length.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = m_States.Find(x => x.name == name);
				if (s != null) return s;
				if (clip != null && clip.name == name) return AddState(clip, name);
				return AddState(new AnimationClip { name = name }, name);
			}
		}

		private AnimationState AddState(AnimationClip c, string name)
		{
			AnimationState s = new AnimationState { m_Animation = this, clip = c, name = name, wrapMode = wrapMode };
			m_States.Add(s);
			return s;
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States).GetEnumerator(); }

		public int GetClipCount() { return m_States.Count; }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = m_States.Find(x => x.name == newName);
			if (s != null) { s.clip = clip; return; }
			AddState(clip, newName);
		}

		public void RemoveClip(string clipName) { m_States.RemoveAll(x => x.name == clipName); }

		public AnimationClip GetClip(string name)
		{
			AnimationState s = m_States.Find(x => x.name == name);
			return s != null ? s.clip : null;
		}

		// Any state still playing (Stop stops them all).
		public bool isPlaying { get { return m_Playing != null && m_States.Exists(x => x.running); } }

		// Starts the named state from its start and stops the others of its layer (or all).
		private bool Start(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			foreach (AnimationState o in m_States)
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.enabled = false;
			s.enabled = true;
			s.time = 0f;
			s.weight = 1f;
			Play(name);
			return true;
		}

		public bool Play(string animation, PlayMode mode) { return Start(animation, mode); }

		public bool Play(PlayMode mode) { return clip != null && Start(clip.name, mode); }

		// Nothing blends here: a cross-fade plays the clip at once.
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Start(animation, mode); }

		public void CrossFade(string animation, float fadeLength) { Start(animation, PlayMode.StopSameLayer); }

		public void CrossFade(string animation) { Start(animation, PlayMode.StopSameLayer); }

		// The clip plays after the others: as every clip here is done at once (or loops), it plays now.
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			Start(animation, mode);
			return this[animation];
		}

		public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }

		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }

		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode) { return PlayQueued(animation, queue, mode); }

		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }

		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }

		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }

		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = this[animation];
			s.weight = targetWeight;
			if (!s.enabled) { s.enabled = true; s.time = 0f; }
		}

		public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }

		public void Blend(string animation) { Blend(animation, 1f, 0.3f); }

		// Nothing moves: sampling the current states changes nothing.
		public void Sample() { }

		public void Rewind(string name)
		{
			AnimationState s = m_States.Find(x => x.name == name);
			if (s != null) s.time = 0f;
		}

		public void Stop(string name)
		{
			AnimationState s = m_States.Find(x => x.name == name);
			if (s != null) { s.enabled = false; s.time = 0f; }
		}
	}
}
