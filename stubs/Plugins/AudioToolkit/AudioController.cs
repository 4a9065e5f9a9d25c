// Stand-in for Audio Toolkit's AudioController (ClockStone's Audio Toolkit asset, not served): the categories of audio items by ID, and
// playing them as AudioObjects (one object with an AudioSource for each sound, see AudioObject); music is the one item played with
// PlayMusic. Items with several sub items play one of them (the first for the sequence loop modes). No sound device: see AudioSource.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class AudioController : MonoBehaviour
{
	private static AudioController s_Instance;
	private static AudioObject s_CurrentMusic;

	public AudioCategory[] AudioCategories;
	/// <summary>What each AudioObject is made from (made plain, with an AudioSource, when none is set).</summary>
	public GameObject AudioObjectPrefab;
	public bool PlayWithZeroVolume;
	[SerializeField]
	private float m_Volume = 1f;

	/// <summary>The global volume.</summary>
	public float Volume
	{
		get { return m_Volume; }
		set { m_Volume = value; }
	}

	public static AudioController Instance
	{
		get
		{
			if (s_Instance == null) s_Instance = FindObjectOfType<AudioController>();
			return s_Instance;
		}
	}

	public static AudioListener GetCurrentAudioListener()
	{
		return FindObjectsOfType<AudioListener>().FirstOrDefault(l => l.enabled && l.gameObject.activeInHierarchy);
	}

	// --- playing

	public static AudioObject Play(string audioID, Vector3 worldPosition, Transform parentObj, float volume, float delay, float startTime)
	{
		AudioItem item = GetAudioItem(audioID);
		if (item == null)
		{
			Debug.LogWarning("Audio item with name '" + audioID + "' does not exist");
			return null;
		}
		return Instance._Play(item, worldPosition, parentObj, volume, delay, startTime);
	}

	public static AudioObject Play(string audioID, Transform parentObj, float volume, float delay, float startTime)
	{
		return Play(audioID, parentObj != null ? parentObj.position : Vector3.zero, parentObj, volume, delay, startTime);
	}

	public static AudioObject PlayMusic(string audioID)
	{
		StopMusic(0f);
		AudioListener listener = GetCurrentAudioListener();
		s_CurrentMusic = Play(audioID, listener != null ? listener.transform.position : Vector3.zero, null, 1f, 0f, 0f);
		return s_CurrentMusic;
	}

	private AudioObject _Play(AudioItem item, Vector3 worldPosition, Transform parentObj, float volume, float delay, float startTime)
	{
		float categoryVolume = item.category != null ? item.category.Volume : 1f;
		if (!PlayWithZeroVolume && volume * item.Volume * categoryVolume * Volume <= 0f) return null;

		AudioSubItem sub = PickSubItem(item);
		if (sub == null)
		{
			Debug.LogWarning("Audio item with name '" + item.Name + "' has no sub item");
			return null;
		}

		GameObject go = AudioObjectPrefab != null ? (GameObject)Instantiate(AudioObjectPrefab) : new GameObject();
		go.name = "AudioObject:" + item.Name;
		go.transform.position = worldPosition;
		if (parentObj != null) go.transform.parent = parentObj;

		AudioSource source = go.GetComponent<AudioSource>();
		if (source == null) source = go.AddComponent<AudioSource>();
		AudioObject ao = go.GetComponent<AudioObject>();
		if (ao == null) ao = go.AddComponent<AudioObject>();

		ao.Setup(item, sub, source, volume);
		source.time = startTime;
		source.Play((ulong)(delay * 44100f));
		return ao;
	}

	private static AudioSubItem PickSubItem(AudioItem item)
	{
		if (item.subItems == null || item.subItems.Length == 0) return null;
		if (item.Loop == AudioItem.LoopMode.DoNotLoop || item.Loop == AudioItem.LoopMode.LoopSubitem)
			return item.subItems[Random.Range(0, item.subItems.Length)];
		return item.subItems[0];
	}

	// --- the objects that play

	private static IEnumerable<AudioObject> AudioObjects()
	{
		return FindObjectsOfType<AudioObject>();
	}

	public static AudioObject[] GetPlayingAudioObjects(string audioID, bool includePausedAudio)
	{
		return AudioObjects().Where(ao => ao.audioID == audioID && (ao.IsPlaying() || includePausedAudio && ao.IsPaused())).ToArray();
	}

	public static bool IsPlaying(string audioID)
	{
		return GetPlayingAudioObjects(audioID, false).Length > 0;
	}

	public static bool Stop(string audioID, float fadeOutLength)
	{
		AudioObject[] list = AudioObjects().Where(ao => ao.audioID == audioID).ToArray();
		foreach (AudioObject ao in list) ao.Stop(fadeOutLength);
		return list.Length > 0;
	}

	public static void StopAll(float fadeOutLength)
	{
		foreach (AudioObject ao in AudioObjects().ToArray()) ao.Stop(fadeOutLength);
	}

	public static void StopCategory(string categoryName, float fadeOutLength)
	{
		foreach (AudioObject ao in AudioObjects().Where(ao => ao.category != null && ao.category.Name == categoryName).ToArray())
			ao.Stop(fadeOutLength);
	}

	public static void PauseAll(float fadeOutLength)
	{
		foreach (AudioObject ao in AudioObjects().ToArray()) ao.Pause(fadeOutLength);
	}

	public static void UnpauseAll(float fadeInLength)
	{
		foreach (AudioObject ao in AudioObjects().ToArray()) ao.Unpause(fadeInLength);
	}

	// --- music

	public static AudioObject GetCurrentMusic()
	{
		return s_CurrentMusic != null ? s_CurrentMusic : null;
	}

	public static bool StopMusic(float fadeOutLength)
	{
		AudioObject music = GetCurrentMusic();
		s_CurrentMusic = null;
		if (music == null) return false;
		music.Stop(fadeOutLength);
		return true;
	}

	public static bool PauseMusic(float fadeOutLength)
	{
		AudioObject music = GetCurrentMusic();
		if (music == null) return false;
		music.Pause(fadeOutLength);
		return true;
	}

	public static bool IsMusicPaused()
	{
		AudioObject music = GetCurrentMusic();
		return music != null && music.IsPaused();
	}

	public static bool UnpauseMusic(float fadeInLength)
	{
		AudioObject music = GetCurrentMusic();
		if (music == null) return false;
		music.Unpause(fadeInLength);
		return true;
	}

	// --- volumes

	public static void SetGlobalVolume(float volume)
	{
		Instance.Volume = volume;
	}

	public static float GetGlobalVolume()
	{
		return Instance.Volume;
	}

	public static void SetCategoryVolume(string name, float volume)
	{
		AudioCategory category = GetCategory(name);
		if (category != null) category.Volume = volume;
	}

	// --- categories and items

	public static AudioCategory GetCategory(string name)
	{
		AudioController controller = Instance;
		if (controller == null || controller.AudioCategories == null) return null;
		return controller.AudioCategories.FirstOrDefault(c => c != null && c.Name == name);
	}

	public static AudioItem GetAudioItem(string audioID)
	{
		AudioController controller = Instance;
		if (controller == null || controller.AudioCategories == null) return null;
		foreach (AudioCategory category in controller.AudioCategories)
		{
			if (category == null || category.AudioItems == null) continue;
			foreach (AudioItem item in category.AudioItems)
			{
				if (item == null || item.Name != audioID) continue;
				item.category = category;
				return item;
			}
		}
		return null;
	}

	public static bool IsValidAudioID(string audioID)
	{
		return GetAudioItem(audioID) != null;
	}

	public static void AddToCategory(AudioCategory category, AudioItem audioItem)
	{
		List<AudioItem> items = category.AudioItems != null ? new List<AudioItem>(category.AudioItems) : new List<AudioItem>();
		items.Add(audioItem);
		category.AudioItems = items.ToArray();
		audioItem.category = category;
	}
}
