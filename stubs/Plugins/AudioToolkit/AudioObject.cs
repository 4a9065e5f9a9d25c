// Stand-in for Audio Toolkit's AudioObject (ClockStone's Audio Toolkit asset, not served): the object that AudioController.Play makes for
// one playing audio item, with its AudioSource (see the engine stand-in: no sound device, a clip plays for its length). It applies its
// own, its category's and the controller's volume with its fades each frame, and destroys itself once stopped or played to the end.
using UnityEngine;

public partial class AudioObject : MonoBehaviour
{
	private AudioItem m_Item;
	private AudioSubItem m_SubItem;
	private AudioSource m_Source;
	private bool m_Paused;

	// A fade in (to full volume) or a fade out (then stop or pause), in real time.
	private float m_FadeStart;
	private float m_FadeLength;
	private bool m_FadingIn;
	private bool m_FadingOut;
	private bool m_PauseAfterFade;

	public string audioID { get { return m_Item != null ? m_Item.Name : null; } }
	public AudioItem audioItem { get { return m_Item; } }
	public AudioSubItem subItem { get { return m_SubItem; } }
	public AudioCategory category { get { return m_Item != null ? m_Item.category : null; } }
	public AudioSource primaryAudioSource { get { return m_Source; } }

	/// <summary>This object's volume (the item's and the requested one), before the category and global volume.</summary>
	public float volume { get; set; } = 1f;

	public float clipLength { get { return m_Source != null && m_Source.clip != null ? m_Source.clip.length : 0f; } }

	/// <summary>Playback position in seconds.</summary>
	public float audioTime { get { return m_Source != null ? m_Source.time : 0f; } }

	/// <summary>A pitch change in semitones as a pitch factor.</summary>
	public static float TransformPitch(float pitchSemiTones)
	{
		return Mathf.Pow(2f, pitchSemiTones / 12f);
	}

	internal void Setup(AudioItem item, AudioSubItem sub, AudioSource source, float requestedVolume)
	{
		m_Item = item;
		m_SubItem = sub;
		m_Source = source;
		volume = item.Volume * sub.Volume * requestedVolume;
		m_Source.clip = sub.Clip;
		m_Source.loop = item.Loop != AudioItem.LoopMode.DoNotLoop;
		ApplyVolume(1f);
	}

	public bool IsPlaying()
	{
		return m_Source != null && !m_Paused && m_Source.isPlaying;
	}

	public bool IsPaused(bool returnTrueIfStillFadingOut = true)
	{
		if (m_FadingOut && m_PauseAfterFade) return returnTrueIfStillFadingOut;
		return m_Paused;
	}

	/// <summary>Plays the clip from its start after the delay (seconds).</summary>
	public void Play(float delay = 0f)
	{
		if (m_Source == null) return;
		m_Paused = false;
		m_FadingIn = m_FadingOut = false;
		m_Source.Stop();
		m_Source.Play((ulong)(delay * 44100f));
		ApplyVolume(1f);
	}

	public void Stop()
	{
		Stop(0f);
	}

	public void Stop(float fadeOutLength)
	{
		if (fadeOutLength > 0f && IsPlaying())
		{
			StartFade(fadeOutLength, false, true, false);
			return;
		}
		if (m_Source != null) m_Source.Stop();
		Destroy(gameObject);
	}

	public void Pause()
	{
		Pause(0f);
	}

	public void Pause(float fadeOutLength)
	{
		if (m_Paused) return;
		if (fadeOutLength > 0f && IsPlaying())
		{
			StartFade(fadeOutLength, false, true, true);
			return;
		}
		m_FadingIn = m_FadingOut = false;
		m_Paused = true;
		if (m_Source != null) m_Source.Pause();
	}

	public void Unpause(float fadeInLength = 0f)
	{
		if (!m_Paused && !(m_FadingOut && m_PauseAfterFade)) return;
		m_Paused = false;
		m_FadingOut = false;
		if (m_Source != null) m_Source.UnPause();
		if (fadeInLength > 0f) StartFade(fadeInLength, true, false, false);
		else ApplyVolume(1f);
	}

	private void StartFade(float length, bool fadeIn, bool fadeOut, bool pauseAfter)
	{
		m_FadeStart = Time.realtimeSinceStartup;
		m_FadeLength = length;
		m_FadingIn = fadeIn;
		m_FadingOut = fadeOut;
		m_PauseAfterFade = pauseAfter;
	}

	private void ApplyVolume(float fade)
	{
		if (m_Source == null) return;
		float categoryVolume = category != null ? category.Volume : 1f;
		AudioController controller = AudioController.Instance;
		float globalVolume = controller != null ? controller.Volume : 1f;
		m_Source.volume = volume * categoryVolume * globalVolume * fade;
	}

	void Update()
	{
		if (m_Source == null) return;

		float fade = 1f;
		if (m_FadingIn || m_FadingOut)
		{
			float t = Mathf.Clamp01((Time.realtimeSinceStartup - m_FadeStart) / m_FadeLength);
			fade = m_FadingIn ? t : 1f - t;
			if (t >= 1f)
			{
				bool fadedOut = m_FadingOut;
				m_FadingIn = m_FadingOut = false;
				if (fadedOut)
				{
					if (m_PauseAfterFade) { Pause(0f); return; }
					Stop(0f);
					return;
				}
			}
		}
		ApplyVolume(fade);

		// Played to its end: done.
		if (!m_Paused && !m_Source.isPlaying) Destroy(gameObject);
	}
}
