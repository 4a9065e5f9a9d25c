/*
 * Tracks one playing sound for the audio manager. Initialize stores the ID and looks up the
 * AudioItem and optional cue marker. SetupPlay is called once playback has started: it attaches
 * the AudioObject, can seek to a start sample, and captures the base volume and times. Every
 * Update then applies ducking to the volume and eases the low-pass cutoff, with both fades timed
 * by Time.realtimeSinceStartup. The ducking and filter helpers are created on first use and
 * discarded once their fade-out finishes. CanDestroy, UnloadClips and Clear handle teardown.
 */
using UnityEngine;

/// <summary>
/// OBMEREX_AudioManagerが管理する、再生するサウンド一つ分のデータ。
/// Audio ToolkitのAudioObjectと、ダッキング・フィルター・キューマーカーの状態を持つ。
/// </summary>
public class OBMEREX_AudioObject
{
	public OBMEREX_AudioManager.MarkerDelegate OnStartMarker;	// 開始マーカーを過ぎた時。
	public OBMEREX_AudioManager.MarkerDelegate OnFinishMarker;	// 終了マーカーを過ぎた時。

	/// <summary>
	/// Used as the "unfiltered" cutoff that fades start from and return to.
	/// </summary>
	private const float FrequencyOpen = 22000.0f;	// フィルターが掛かっていない時のカットオフ周波数。

	private string audioId;
	private bool isUnloadClips;				// 破棄する時にクリップを解放するか。
	private AudioItem audioItem;
	private AudioObject audioObject;
	private OBMEREX_QueMarker queMarker;
	private int priority;					// 優先度（大きいほど高い）。サウンド毎の設定は無いので全て同じ。
	private float startPlayTime;
	private float previousTime;				// 前回更新時の再生位置(秒)。
	/// <summary>
	/// Volume is always recomputed as baseVolume times the ducking factor, so ducking never
	/// compounds. For example, a base of 0.8 with a ducking factor of 0.5 plays at 0.4.
	/// </summary>
	private float baseVolume = 1.0f;		// ダッキング前の音量。
	private OBMEREX_Ducking ducking;
	private OBMEREX_AudioFilter filter;

	//---------------------------------------
	// method
	//---------------------------------------
	public void Initialize(string _audioId, bool _isUnloadClips, OBMEREX_QueMarkerAsset _markerAsset)
	{
		this.audioId = _audioId;
		this.isUnloadClips = _isUnloadClips;
		this.audioItem = AudioController.GetAudioItem(_audioId);
		// Without a marker asset, queMarker stays null.
		this.queMarker = (_markerAsset != null) ? _markerAsset.GetQueMarker(_audioId) : null;
	}

	/// <summary>
	/// 再生を始めたAudioObjectを設定する。
	/// </summary>
	public void SetupPlay(AudioObject _ao, int _startSamples)
	{
		this.audioObject = _ao;
		if (_startSamples > 0)
		{
			// Zero or negative values leave the source's own start position unchanged.
			_ao.primaryAudioSource.timeSamples = _startSamples;
		}
		this.baseVolume = _ao.volume;
		// Uses real time, so fades and start time are unaffected by Time.timeScale.
		this.startPlayTime = Time.realtimeSinceStartup;
		this.previousTime = _ao.audioTime;
	}

	public string GetAudioId()
	{
		return(this.audioId);
	}

	public AudioItem GetAudioItem()
	{
		return(this.audioItem);
	}

	public AudioObject GetAudioObject()
	{
		return(this.audioObject);
	}

	public OBMEREX_QueMarker GetQueMarker()
	{
		return(this.queMarker);
	}

	public string GetCategoryName()
	{
		if (this.audioItem == null || this.audioItem.category == null) return(null);
		return(this.audioItem.category.Name);
	}

	public int GetPriority()
	{
		return(this.priority);
	}

	public float GetStartPlayTime()
	{
		return(this.startPlayTime);
	}

	public float GetPreviousTime()
	{
		return(this.previousTime);
	}

	/// <summary>
	/// 更新。ダッキングとフィルターを進め、再生位置を記録する。
	/// </summary>
	public void Update(float _deltaTime)
	{
		// Does nothing until SetupPlay has attached an AudioObject.
		if (this.audioObject == null) return;

		float now = Time.realtimeSinceStartup;

		if (this.ducking != null)
		{
			// Runs before the volume is written, because it may null the ducking, which brings the
			// factor back to 1.
			this._UpdateDucking(now);
		}
		this.audioObject.volume = this.baseVolume * ((this.ducking != null) ? this.ducking.GetVolume() : 1.0f);

		if (this.filter != null)
		{
			this._UpdateFilter(now);
		}

		this.previousTime = this.audioObject.audioTime;
	}

	/// <summary>
	/// 破棄可能か（再生が終わったか）。
	/// </summary>
	public bool CanDestroy()
	{
		if (this.audioObject == null) return(true);
		// A paused sound is still alive; only a sound that is neither playing nor paused can be
		// destroyed.
		return(!this.audioObject.IsPlaying() && !this.audioObject.IsPaused());
	}

	/// <summary>
	/// 解放する設定ならクリップを解放する。
	/// </summary>
	public void UnloadClips()
	{
		// Runs only when unloading was requested in Initialize.
		if (!this.isUnloadClips || this.audioItem == null || this.audioItem.subItems == null) return;

		foreach (AudioSubItem sub in this.audioItem.subItems)
		{
			if (sub != null && sub.Clip != null)
			{
				Resources.UnloadAsset(sub.Clip);
			}
		}
	}

	/// <summary>
	/// The ID and the unload setting stay, so UnloadClips still checks isUnloadClips after Clear,
	/// but it does nothing because audioItem is now null.
	/// </summary>
	public void Clear()
	{
		this.OnStartMarker = null;
		this.OnFinishMarker = null;
		this.audioItem = null;
		this.audioObject = null;
		this.queMarker = null;
		this.ducking = null;
		this.filter = null;
	}

	// Ducking.
	public void Ducking(float _volumePercentage, float _inDuaration, float _outDuaration)
	{
		// The first call starts the factor at full volume, so the ducking eases down from unducked
		// volume. Later calls retarget the existing ducking object.
		if (this.ducking == null)
		{
			this.ducking = new OBMEREX_Ducking(_volumePercentage, _inDuaration, _outDuaration);
			this.ducking.SetVolume(1.0f);
		}
		this.ducking.Ducking(_volumePercentage, _inDuaration, _outDuaration);
	}

	public void DuckingForTime(float _volumePercentage, float _inDuaration, float _outDuaration, float _duckedTime)
	{
		if (this.ducking == null)
		{
			this.ducking = new OBMEREX_Ducking(_volumePercentage, _inDuaration, _outDuaration);
			this.ducking.SetVolume(1.0f);
		}
		this.ducking.DuckingForTime(_volumePercentage, _inDuaration, _outDuaration, _duckedTime);
	}

	public void DuckingEnd()
	{
		if (this.ducking == null) return;
		this.ducking.DuckingEnd();
	}

	// Filter.
	public void LowpassFilter(float _cutoffFrequency, float _lowpassResonaceQ, float _inDuaration, float _outDuaration)
	{
		// Filtering needs a live AudioObject; before SetupPlay the call is ignored.
		if (this.audioObject == null) return;

		AudioLowPassFilter lowpass = this.audioObject.GetComponent<AudioLowPassFilter>();
		if (lowpass == null)
		{
			lowpass = this.audioObject.gameObject.AddComponent<AudioLowPassFilter>();
			// A newly added filter starts open, so adding it causes no sudden jump in sound.
			lowpass.cutoffFrequency = FrequencyOpen;
		}
		lowpass.enabled = true;
		lowpass.lowpassResonanceQ = _lowpassResonaceQ;

		if (this.filter == null)
		{
			this.filter = new OBMEREX_AudioFilter(_cutoffFrequency, _inDuaration, _outDuaration);
		}
		this.filter.LowpassFilter(lowpass, _cutoffFrequency, _inDuaration, _outDuaration);
		// Seeds the filter's frequency from the component's current cutoff.
		this.filter.SetFrequency(lowpass.cutoffFrequency);
	}

	public void LowpassFilterEnd()
	{
		if (this.filter == null) return;
		this.filter.FilterEnd();
	}

	//---------------------------------------
	// Local method.
	//---------------------------------------
	/// <summary>
	/// ダッキングの音量を進める。in時間で下げ、終了後はout時間で戻す。
	/// </summary>
	void _UpdateDucking(float _now)
	{
		float outTime = this.ducking.GetOutTime();
		float volume;

		// A negative out time means no release is scheduled, so the sound stays in the in phase.
		// The rate is 0 one inDuaration before GetInTime and reaches 1 at GetInTime. For example,
		// with an in time of 10.5, an inDuaration of 0.5 and now at 10.25, the rate is 0.5.
		if (outTime < 0.0f || _now < outTime)
		{
			float rate = (this.ducking.inDuaration > 0.0f) ? Mathf.Clamp01(1.0f - (this.ducking.GetInTime() - _now) / this.ducking.inDuaration) : 1.0f;
			volume = Mathf.Lerp(1.0f, this.ducking.volumePercentage, rate);
		}
		else if (_now < this.ducking.GetEndTime())
		{
			// For example, with an out time of 20, an outDuaration of 1 and now at 20.5, the rate
			// is 0.5, halfway back to full volume.
			float rate = (this.ducking.outDuaration > 0.0f) ? Mathf.Clamp01((_now - outTime) / this.ducking.outDuaration) : 1.0f;
			volume = Mathf.Lerp(this.ducking.volumePercentage, 1.0f, rate);
		}
		else
		{
			// ダッキング終了。
			this.ducking = null;
			return;
		}

		// Stored as a factor only; Update multiplies it into the volume.
		this.ducking.SetVolume(volume);
	}

	/// <summary>
	/// フィルターの周波数を進める。in時間でカットオフ周波数まで下げ、終了後はout時間で戻してからフィルターを切る。
	/// </summary>
	void _UpdateFilter(float _now)
	{
		float outTime = this.filter.GetOutTime();
		float frequency;

		if (outTime < 0.0f || _now < outTime)
		{
			float rate = (this.filter.inDuaration > 0.0f) ? Mathf.Clamp01(1.0f - (this.filter.GetInTime() - _now) / this.filter.inDuaration) : 1.0f;
			// A zero in-duration jumps straight to the cutoff.
			frequency = Mathf.Lerp(FrequencyOpen, this.filter.cutoffFrequency, rate);
		}
		else if (_now < this.filter.GetEndTime())
		{
			float rate = (this.filter.outDuaration > 0.0f) ? Mathf.Clamp01((_now - outTime) / this.filter.outDuaration) : 1.0f;
			frequency = Mathf.Lerp(this.filter.cutoffFrequency, FrequencyOpen, rate);
		}
		else
		{
			// フィルター終了。
			this.filter.SetFrequency(FrequencyOpen);
			// Reopens the cutoff fully before the filter is disabled and the helper is dropped.
			this.filter.DisableFilter();
			this.filter = null;
			return;
		}

		this.filter.SetFrequency(frequency);
	}
}
