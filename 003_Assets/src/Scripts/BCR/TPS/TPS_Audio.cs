/*
 * Plays sounds through AudioController and adds three behaviours on top: ducking, looping-sound
 * control and a low-pass filter fade. Ducking lowers every category outside a configured set while
 * a sound from that set is still playing. The low-pass fade applies to the BGM and ambient tracks.
 * Looping sounds are kept in a registry so they can be paused, resumed or stopped together. Awake
 * snapshots each category's base volume, Play extends the ducking end time, and Update moves a
 * shared ducking multiplier toward its target each frame and rescales the other categories from
 * the snapshot. AddAudioClip builds a one-clip item from table data and registers it in a
 * category.
 */
using UnityEngine;
using System.Collections.Generic;

public class BCR_TPS_Audio : MonoBehaviour {

	public string[] m_duckingCategoryNameList;
	/// <summary>
	/// Multiplier applied to non-ducking categories while ducking; 1 leaves them unchanged.
	/// </summary>
	public float m_duckingVolume = 1.0f;
	public float m_duckingFadeTime = 0f;
	/// <summary>
	/// Multiplier change per second, set in Awake. With ducking volume 0.4 and fade time 0.5 it is
	/// 1.2. With no fade time it is float.MaxValue, so one frame jumps the whole way.
	/// </summary>
	private float m_duckingSpeed;
	/// <summary>
	/// Latest Time.time at which any ducking sound ends; Ducking only ever moves it later.
	/// </summary>
	private float m_duckingEndTime;
	private float m_currentDukingVlume = 1.0f;
	
	
	/// <summary>
	/// Base category volumes; ducking multiplies these rather than the live volume, so per-frame
	/// scaling never compounds.
	/// </summary>
	private Dictionary<string, float> m_categoryVolumeTable = null;
	/// <summary>
	/// Used as a set: the value is always 1 and only keys are read.
	/// </summary>
	private Dictionary<string, int> m_duckingCategoryNameTable = null;
	private LinkedList<AudioObject> m_loopSEList = new LinkedList<AudioObject>();

	private AudioLowPassFilter m_bgmLowPassFilter;
	private AudioObject m_ambientAudioObject = null;
	private AudioLowPassFilter m_ambientLowPassFilter;

	private bool m_lowPassFilterFadeEnable;
	private float m_lowPassFilterFadeRate;
	private float m_lowPassFilterFadeSpeed;

	private static BCR_TPS_Audio s_instance;


	public static BCR_TPS_Audio Instance {
		get {
			if (s_instance == null) {
				// Cached until OnDestroy clears it; the component must sit on the same GameObject
				// as AudioController.Instance.
				s_instance = AudioController.Instance.GetComponent<BCR_TPS_Audio>();
			}
			return s_instance;
		}
	}

	//===== Method =====
	public AudioObject	Play(string a_id) {
		return Play(a_id, Vector3.zero, 1.0f);
	}
	public AudioObject	Play(string a_id, Vector3 a_position) {
		return Play(a_id, a_position, 1.0f);
	}
	public AudioObject  Play(string a_id, Transform a_transform) {
		return Play(a_id, a_transform, 1.0f);
	}

	public AudioObject	Play(string a_id, Vector3 a_pos, float a_volume) {
		if (a_id == null || a_id == string.Empty) {
			return null;
		}
		AudioObject audioObj = AudioController.Play(a_id, a_pos, null, a_volume, 0f, 0f);
		if (audioObj == null) {
			return null;
		}
		// Only sounds that actually started can extend ducking.
		Ducking(audioObj);
		return audioObj;
		
	}

	public AudioObject	Play(string a_id, Transform a_trans, float a_volume) {
		if (a_id == null || a_id == string.Empty) {
			return null;
		}
		AudioObject audioObj = AudioController.Play(a_id, a_trans, a_volume, 0f, 0f);
		if (audioObj == null) {
			return null;
		}
		Ducking(audioObj);
		return audioObj;
	}

	public AudioObject  PlayMusic(string a_id) {
		if (a_id == null || a_id == string.Empty) {
			return null;
		}
		return AudioController.PlayMusic(a_id);
	}

	public void PlayBGM(string a_bgmName) {
		AudioObject bgmAudioObject = PlayMusic(a_bgmName);
		if (bgmAudioObject != null) {
			// If the BGM object has no AudioLowPassFilter this stays null and the BGM is left
			// unfiltered.
			m_bgmLowPassFilter = bgmAudioObject.GetComponent<AudioLowPassFilter>();
		}
	}

	public void PlayAmbient(string a_ambientName) {
		m_ambientAudioObject = Play(a_ambientName);
		if (m_ambientAudioObject != null) {
			// Registering the ambient track as a loop lets PauseLoopSEAll and UnpauseLoopSEAll
			// include it.
			EntryLoopSE(m_ambientAudioObject);
			m_ambientLowPassFilter = m_ambientAudioObject.GetComponent<AudioLowPassFilter>();
		}
		
	}

	public void LowPassFilterIn(float a_fadeTime) {
		if (a_fadeTime > 0) {
			m_lowPassFilterFadeRate = 0f;
			// Rate runs from 0 to 1, so a 2-second fade adds 0.5 per second.
			m_lowPassFilterFadeSpeed = 1.0f / a_fadeTime;
			m_lowPassFilterFadeEnable = true;
		} else {
			_UpdateLowPassFilter(1.0f);
		}
	}

	public void LowPassFilterOut(float a_fadeTime) {
		if (a_fadeTime > 0) {
			m_lowPassFilterFadeRate = 1.0f;
			m_lowPassFilterFadeSpeed = -1.0f / a_fadeTime;
			m_lowPassFilterFadeEnable = true;
		} else {
			_UpdateLowPassFilter(0f);
		}
	}

	private void UpdateLowPassFilter() {
		if (m_lowPassFilterFadeEnable == false) {
			return;
		}

		// Uses BCR_TPS_Time.GetRealDeltaTime rather than Time.deltaTime.
		m_lowPassFilterFadeRate += m_lowPassFilterFadeSpeed * BCR_TPS_Time.GetRealDeltaTime();

		// Clamps and ends the fade at either bound; the clamped value is still applied below.
		if (m_lowPassFilterFadeRate >= 1.0f) {
			m_lowPassFilterFadeEnable = false;
			m_lowPassFilterFadeRate = 1.0f;
		} else if (m_lowPassFilterFadeRate <= 0f) {
			m_lowPassFilterFadeEnable = false;
			m_lowPassFilterFadeRate = 0f;
		}

		_UpdateLowPassFilter(m_lowPassFilterFadeRate);
		
	}

	private void _UpdateLowPassFilter(float a_rate) {
		if (m_bgmLowPassFilter != null) {
			// Rate 0 gives 22000 Hz and rate 1 gives 1500 Hz, so rate 0.5 gives 11750 Hz; ambient
			// goes down to 1000 Hz, so 0.5 gives 11500 Hz.
			m_bgmLowPassFilter.cutoffFrequency = Mathf.Lerp(22000f, 1500f, a_rate);
		}
		if (m_ambientLowPassFilter != null) {
			m_ambientLowPassFilter.cutoffFrequency = Mathf.Lerp(22000, 1000f, a_rate);
		}
	}

	public void StopAmbientAudio() {
		if (m_ambientAudioObject != null) {
			RemoveLoopSE(m_ambientAudioObject);
			m_ambientAudioObject.Stop();
			m_ambientAudioObject = null;
		}
	}

	public void EntryLoopSE(AudioObject a_audioObject) {
		if (a_audioObject == null) {
			return;
		}
		m_loopSEList.AddLast(a_audioObject);
	}

	public void RemoveLoopSE(AudioObject a_audioObject) {
		if (a_audioObject == null) {
			return;
		}
		m_loopSEList.Remove(a_audioObject);
	}

	public void StopLoopSEAll() {
		for (LinkedListNode<AudioObject> node = m_loopSEList.First; node != null; node = node.Next) {
			node.Value.Stop();
		}
		m_loopSEList.Clear();
	}

	public void StopCategorySE(string a_category, float a_FadeTime) {
		AudioController.StopCategory(a_category, a_FadeTime);
	}
	public void PauseLoopSEAll() {
		for (LinkedListNode<AudioObject> node = m_loopSEList.First; node != null; node = node.Next) {
			node.Value.Pause();
		}
	}

	public void UnpauseLoopSEAll() {
		for (LinkedListNode<AudioObject> node = m_loopSEList.First; node != null; node = node.Next) {
			node.Value.Unpause();
		}
	}

	//===== MonoBehaviour =====
	void Awake() {
		if (m_duckingFadeTime > 0) {
			m_duckingSpeed = (1.0f - m_duckingVolume) / m_duckingFadeTime;
		} else {
			m_duckingSpeed = float.MaxValue;
		}
		m_currentDukingVlume = 1.0f;

		m_duckingCategoryNameTable = new Dictionary<string, int>();
		// Duplicate names are skipped because Dictionary.Add would throw on them.
		for (int i = 0; i < m_duckingCategoryNameList.Length; ++i) {
			if (m_duckingCategoryNameTable.ContainsKey(m_duckingCategoryNameList[i])) {
				continue;
			}
			m_duckingCategoryNameTable.Add(m_duckingCategoryNameList[i], 1);
		}

		// Takes the base-volume snapshot before any ducking changes category volumes.
		_UpdateCategory();
	}

	void OnDestroy() {
		s_instance = null;
	}


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		UpdateDucking();
		UpdateLowPassFilter();
	}

	private void _UpdateCategory() {
		if (m_categoryVolumeTable == null) {
			m_categoryVolumeTable = new Dictionary<string, float>();
		}

		for (int i = 0; i < AudioController.Instance.AudioCategories.Length; ++i) {
			AudioCategory category = AudioController.Instance.AudioCategories[i];
			if (m_categoryVolumeTable.ContainsKey(category.Name) == false) {
				m_categoryVolumeTable.Add(category.Name, category.Volume);
			}
		}
	}

	private void Ducking(AudioObject a_audioObj) {
		if (m_duckingCategoryNameTable.ContainsKey(a_audioObj.category.Name) == false) {
			return;
		}
		// Overlapping sounds keep the latest end: a 3 s clip at time 10 sets 13, and a 1 s clip at
		// 11 leaves it at 13.
		float endTime = Time.time + a_audioObj.clipLength;
		if (endTime > m_duckingEndTime) {
			m_duckingEndTime = endTime;
		}
	}

	private void UpdateDucking() {

		// Scaled Time.deltaTime, so ducking stops moving while the time scale is 0.
		float diff = m_duckingSpeed * Time.deltaTime;
		// Past the end time the multiplier rises back to 1; otherwise it falls to m_duckingVolume.
		// At 1.2 per second and 0.1 s frames it moves 0.12 per frame, so it goes from 1.0 to 0.4
		// in five frames.
		if (Time.time > m_duckingEndTime) {
			if (m_currentDukingVlume < 1.0f) {
				m_currentDukingVlume = Mathf.Min(m_currentDukingVlume + diff, 1.0f);
				ApplyDuckingVlume();
			}
		} else {
			if (m_currentDukingVlume > m_duckingVolume) {
				m_currentDukingVlume = Mathf.Max(m_currentDukingVlume - diff, m_duckingVolume);
				ApplyDuckingVlume();
			}
		}
	}

	private void ApplyDuckingVlume() {
		for (int i = 0; i < AudioController.Instance.AudioCategories.Length; ++i) {
			AudioCategory category = AudioController.Instance.AudioCategories[i];
			// Categories that trigger ducking keep their own volume.
			if (m_duckingCategoryNameTable.ContainsKey(category.Name) == true) {
				continue;
			}
			float value;
			// Categories missing from the snapshot are not scaled.
			if (m_categoryVolumeTable.TryGetValue(category.Name, out value)) {
				category.Volume = value * m_currentDukingVlume;
			}
		}
	}
	
	public void SetVolume(string a_category, float a_volume) {
		for (int i = 0; i < AudioController.Instance.AudioCategories.Length; ++i) {
			AudioCategory category = AudioController.Instance.AudioCategories[i];
			if (category.Name == a_category) {
                // Updates the base and the live volume; if ducking is still moving, the next
                // ApplyDuckingVlume rescales from this new base. An unknown category name changes
                // nothing.
                m_categoryVolumeTable[category.Name] = a_volume;
                category.Volume = a_volume;
				break;
			}
		}
	}

	public void AddAudioClip(BCR_List_PSY_Sound a_data, AudioClip a_clip) {

		AudioItem item = new AudioItem();
		item.Name = a_data.audio_id;
		// Table volume is a percentage, so 80 becomes 0.8.
		item.Volume = (float)a_data.volume / 100f;
		item.subItems = new AudioSubItem[1];

		string strLoop = a_data.loop;
		// A loop string matching none of these leaves the item's default loop mode.
		if (strLoop == "DoNotLoop") {
			item.Loop = AudioItem.LoopMode.DoNotLoop;
		} else if (strLoop == "LoopSubItem") {
			item.Loop = AudioItem.LoopMode.LoopSubitem;
		} else if (strLoop == "IntroLoopOutroSequence") {
			item.Loop = AudioItem.LoopMode.IntroLoopOutroSequence;
		} else if (strLoop == "PlaySequenceAndLoopLast") {
			item.Loop = AudioItem.LoopMode.PlaySequenceAndLoopLast;
		} else if (strLoop == "LoopSequence") {
			item.Loop = AudioItem.LoopMode.LoopSequence;
		}

		AudioSubItem sub = new AudioSubItem();
		sub.Clip = a_clip;
		item.subItems[0] = sub;

		AudioCategory category = AudioController.GetCategory(a_data.category);
		AudioController.AddToCategory(category, item);
	}
	
	
}
