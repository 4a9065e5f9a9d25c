// Stand-in for Unity's audio (AudioClip, AudioSource, AudioLowPassFilter, AudioHighPassFilter; Unity engine, not rebuilt): no sound device
// here. A source keeps what the code sets (clip, volume, pitch, loop, mute, position); a clip "plays" from Play until Stop, or, when not
// looping, until its length has passed in game time (a placeholder clip of length 0 is over at once).
using System;

namespace UnityEngine
{
	public partial class AudioClip : Object
	{
		private int m_Samples;
		private int m_Channels = 1;
		private int m_Frequency = 44100;

		/// <summary>Length in seconds.</summary>
		public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
		public int samples { get { return m_Samples; } }
		public int channels { get { return m_Channels; } }
		public int frequency { get { return m_Frequency; } }

		/// <summary>A silent clip of the given length (what a placeholder for missing sound data is made with).</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency };
		}
	}

	public partial class AudioSource : Behaviour
	{
		// Delays given in samples count at 44100 Hz, as Unity's Play(ulong) does.
		private const float kDelaySampleRate = 44100f;

		private AudioClip m_Clip;
		private bool m_Playing;
		private bool m_Paused;
		private float m_StartTime;		// Time.time at which the clip's position 0 was (or will be) reached
		private float m_Position;		// position while not playing (set by time/timeSamples, kept by Pause)

		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }

		public AudioClip clip
		{
			get { return m_Clip; }
			set
			{
				if (ReferenceEquals(m_Clip, value)) return;
				// Another clip: what was playing stops.
				Stop();
				m_Clip = value;
			}
		}

		public bool isPlaying
		{
			get
			{
				if (!m_Playing || m_Paused) return false;
				if (m_Clip == null) { m_Playing = false; return false; }
				if (!loop && Time.time - m_StartTime >= m_Clip.length)
				{
					m_Playing = false;
					m_Position = 0f;
				}
				return m_Playing;
			}
		}

		/// <summary>Playback position in seconds.</summary>
		public float time
		{
			get
			{
				if (m_Paused || !isPlaying) return m_Position;
				float length = m_Clip.length;
				float position = Mathf.Max(0f, Time.time - m_StartTime);
				if (length <= 0f) return 0f;
				return loop ? position % length : Mathf.Min(position, length);
			}
			set
			{
				if (m_Playing && !m_Paused) m_StartTime = Time.time - value;
				else m_Position = value;
			}
		}

		/// <summary>Playback position in samples.</summary>
		public int timeSamples
		{
			get { return m_Clip == null ? 0 : (int)(time * m_Clip.frequency); }
			set { time = m_Clip == null || m_Clip.frequency <= 0 ? 0f : (float)value / m_Clip.frequency; }
		}

		public void Play() { Play(0UL); }

		public void Play(ulong delay)
		{
			if (m_Clip == null) return;
			float position = m_Playing && !m_Paused ? 0f : m_Position;
			m_StartTime = Time.time + delay / kDelaySampleRate - position;
			m_Position = 0f;
			m_Playing = true;
			m_Paused = false;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_Position = 0f;
		}

		public void Pause()
		{
			if (!isPlaying) return;
			m_Position = time;
			m_Paused = true;
		}

		public void UnPause()
		{
			if (!m_Paused) return;
			m_Paused = false;
			m_StartTime = Time.time - m_Position;
			m_Position = 0f;
		}
	}

	public partial class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency { get; set; } = 5000f;
		public float lowpassResonanceQ { get; set; } = 1f;
	}

	public partial class AudioHighPassFilter : Behaviour
	{
		public float cutoffFrequency { get; set; } = 5000f;
	}
}
