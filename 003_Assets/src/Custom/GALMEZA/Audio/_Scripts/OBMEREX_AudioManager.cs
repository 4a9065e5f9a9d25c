/*
 * Puts static play, stop, music, volume, ducking and filter calls over the AudioController
 * singleton, and keeps its own per-category record of the sounds it started. A play request goes
 * through CreateAudioData, then the category lookup (which may copy a category from
 * AudioController into m_category), then the Polyphony check, then AudioController.Play or
 * PlayMusic, and is finally added to that category's playList. Update walks every playList with
 * real elapsed time. It fires marker callbacks, updates each entry and removes entries that report
 * CanDestroy. Category volumes live both in AudioController and in m_category, while ducking and
 * BGM low-pass act only on the tracked lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// PG用のサウンドを管理するクラス。
/// </summary>
[AddComponentMenu("OBMEREX/System/Audio/AudioManager")]
public class OBMEREX_AudioManager : OBMEREX_SingletonMonoBehaviour<OBMEREX_AudioManager>
{
	[SerializeField]
	protected OBMEREX_QueMarkerAsset m_markerAsset;			// サウンドのサウンドマーカー情報。
	[SerializeField]
	protected OBMEREX_Ducking m_ducking;					// Music Ducking parameter.
	/// <summary>
	/// Voice limits per category, read by _GetPolyphony only when a category entry is created; a
	/// category with no entry here gets 50.
	/// </summary>
	protected Dictionary<string, int> m_polyphony = new Dictionary<string, int>();
	/// <summary>
	/// Categories keyed by name, each holding its stored volume, voice limit and the objects this
	/// manager started; filled by SetupParameter and lazily by _ExsitCategoryCheck.
	/// </summary>
	private Dictionary<string, OBMEREX_AudioCategory> m_category = new Dictionary<string, OBMEREX_AudioCategory>();
	/// <summary>
	/// When false, Polyphony passes every request through without checking or stopping anything.
	/// </summary>
	private bool m_isPolyphonyLimit = true;
	/// <summary>
	/// Only _Play and _PlayMusic check this; stop, pause and volume calls still reach
	/// AudioController.
	/// </summary>
	private bool m_disableAudio;
	/// <summary>
	/// Manager-wide marker callbacks, invoked after each object's own callback; Initialize resets
	/// both to null.
	/// </summary>
	private MarkerDelegate onStartMarker;
	private MarkerDelegate onFinishMarker;
	public static readonly string CategoryBGM = "BGM";
	#region Delegate
	public delegate void MarkerDelegate(OBMEREX_AudioObject _ao, OBMEREX_QueMarker.Marker _marker);			// マーカーのデリゲート。
	#endregion

	#region properties
	public float GlobalVolume
	{
		get
		{
			return AudioController.Instance.Volume;
		}
		set
		{
			AudioController.Instance.Volume = value;
		}
	}

	public bool DisableAudio
	{
		get
		{
			return this.m_disableAudio;
		}
		set
		{
			this.m_disableAudio = value;
		}
	}

	public bool PlayWithZeroVolume
	{
		get
		{
			return AudioController.Instance.PlayWithZeroVolume;
		}
		set
		{
			AudioController.Instance.PlayWithZeroVolume = value;
		}
	}
	#endregion

	//---------------------------------------
	// Method.
	public AudioController GetAudioController()
	{
		// Reads the component on this GameObject, while every other member goes through
		// AudioController.Instance or its static methods.
		return this.gameObject.GetComponent<AudioController>();
	}
	
	public static AudioListener GetCurrentAudioLisnter()
	{
		return AudioController.GetCurrentAudioListener();
	}

	// Play.
	public static OBMEREX_AudioObject Play(string a_id)
	{
		return OBMEREX_SingletonMonoBehaviour<OBMEREX_AudioManager>.Instance._Play(a_id, Vector3.zero, null, 1.0f, 0.0f, 0.0f);
	}

	public static OBMEREX_AudioObject Play(string a_id, Vector3 a_pos)
	{
		return OBMEREX_SingletonMonoBehaviour<OBMEREX_AudioManager>.Instance._Play(a_id, a_pos, null, 1.0f, 0.0f, 0.0f);
	}

	public static OBMEREX_AudioObject Play(string a_id, Vector3 a_pos, float a_volume)
	{
		return OBMEREX_AudioManager.Play(a_id, a_pos, null, a_volume, 0.0f, 0.0f);
	}
	
	/// <summary>
	/// The Transform overloads use the transform's current position and parent the sound to it.
	/// </summary>
	public static OBMEREX_AudioObject Play(string a_id, Transform a_transform)
	{
		return OBMEREX_AudioManager.Play(a_id, a_transform, 1.0f, 0.0f, 0.0f);
	}

	public static OBMEREX_AudioObject Play(string a_id, Transform a_transform, float a_volume)
	{
		return OBMEREX_AudioManager.Play(a_id, a_transform, a_volume, 0.0f, 0.0f);
	}

	public static OBMEREX_AudioObject Play(string a_id, Vector3 a_pos, Transform a_parent, float a_volume)
	{
		return OBMEREX_AudioManager.Play(a_id, a_pos, a_parent, a_volume, 0.0f, 0.0f);
	}

	/// <summary>
	/// parentObj must not be null, because its position is read before anything else.
	/// </summary>
	public static OBMEREX_AudioObject Play(string audioID, Transform parentObj, float volume, float delay = 0, float startTime = 0)
	{
		return OBMEREX_AudioManager.Play(audioID, parentObj.position, parentObj, volume, delay, startTime);
	}

	/// <summary>
	/// Places the sound one unit in front of the current listener; for example, a listener at
	/// (0,0,0) facing +z plays it at (0,0,1). Returns null when there is no listener.
	/// </summary>
	public static OBMEREX_AudioObject Play(string audioID, float volume, float delay = 0, float startTime = 0)
	{
		AudioListener currentListener = GetCurrentAudioLisnter();
		if(currentListener == null) return null;

		return OBMEREX_AudioManager.Play(audioID,
		                             currentListener.transform.position + currentListener.transform.forward,
		                             null,
		                             volume,
		                             delay,
		                             startTime
		                             );
	}

	public static OBMEREX_AudioObject Play(string audioID, Vector3 worldPosition, Transform parentObj, float volume, float delay = 0, float startTime = 0)
	{
		return OBMEREX_SingletonMonoBehaviour<OBMEREX_AudioManager>.Instance._Play(audioID, worldPosition, parentObj, volume, delay, startTime);
	}

	// Stop.
	public static bool Stop(string a_id)
	{
		return OBMEREX_SingletonMonoBehaviour<OBMEREX_AudioManager>.Instance._Stop(a_id, -1.0f);
	}

	public static bool Stop(string a_id, float fadeOutLength)
	{
		return OBMEREX_SingletonMonoBehaviour<OBMEREX_AudioManager>.Instance._Stop(a_id, fadeOutLength);
	}

	public static void StopAll()
	{
		AudioController.StopAll(-1.0f);
	}

	public static void StopAll(float _fadeOutLength)
	{
		AudioController.StopAll(_fadeOutLength);
	}

	// Pause.
	public static void PauseAll()
	{
		AudioController.PauseAll(0.0f);
	}

	public static void UnPauseAll()
	{
		AudioController.UnpauseAll(0.0f);
	}

	/// <summary>
	/// Asks AudioController directly, so it also sees sounds that were not started through this
	/// manager; IsPlayingBGM only looks at the tracked BGM list.
	/// </summary>
	public static bool IsPlaying(string a_id)
	{
		return AudioController.IsPlaying(a_id);
	}

	public static bool IsPlayingBGM()
	{
		return OBMEREX_AudioManager.Instance._IsPlayingBGM();
	}


	/// <summary>
	/// Returns AudioController's own objects, while the parameterless overload returns the wrappers
	/// tracked in m_category.
	/// </summary>
	public static AudioObject[] GetPlayingAudioObjects(string a_id)
	{
		return AudioController.GetPlayingAudioObjects(a_id, false);
	}

	public static OBMEREX_AudioObject[] GetPlayingAudioObjects()
	{
		return OBMEREX_AudioManager.Instance._GetPlayingAudioObjects();
	}

	public static OBMEREX_AudioObject[] GetPlayingAudioObjectsCategory(string _cagegory)
	{
		return OBMEREX_AudioManager.Instance._GetPlayingAudioObjectsCategory(_cagegory);
	}

	// Plauy Music
	public static OBMEREX_AudioObject PlayMusic(string a_id)
	{
		return OBMEREX_SingletonMonoBehaviour<OBMEREX_AudioManager>.Instance._PlayMusic(a_id);
	}

	public static OBMEREX_AudioObject PlayMusic(string a_id, int a_startSamples)
	{
		return OBMEREX_SingletonMonoBehaviour<OBMEREX_AudioManager>.Instance._PlayMusic(a_id, a_startSamples);
	}


	public static void StopMusic(float fadeOut = 0)
	{
		OBMEREX_SingletonMonoBehaviour<OBMEREX_AudioManager>.Instance._StopMusic(fadeOut);
	}

	public static bool PauseMusic(float _fadeOut = 0)
	{
		return AudioController.PauseMusic(_fadeOut);
	}

	public static bool IsMusicPaused()
	{
		return AudioController.IsMusicPaused();
	}

	public static bool UnpauseMusic(float _fadeInTime)
	{
		return AudioController.UnpauseMusic(_fadeInTime);
	}

	public static bool UnpauseMusic(float _fadeInTime, int _startSamples)
	{
		// Moves the playback position on the primary source before unpausing; returns false when
		// there is no current music.
		AudioObject ao = AudioController.GetCurrentMusic();
		if(ao == null) return false;

		ao.primaryAudioSource.timeSamples = _startSamples;
		return( OBMEREX_AudioManager.UnpauseMusic(_fadeInTime) );
	}

	public static OBMEREX_AudioObject GetCurrentMusic()
	{
		// Finds the tracked BGM wrapper whose ID matches AudioController's current music. The
		// result is null when that music was not started through this manager. If several entries
		// share the ID, the one added first wins.
		AudioObject ao = AudioController.GetCurrentMusic();
		if(ao == null) return null;

		OBMEREX_AudioObject[] aoArray = OBMEREX_AudioManager.GetPlayingAudioObjectsCategory(CategoryBGM);
		if(aoArray == null) return null;

		return aoArray.FirstOrDefault(c => (c.GetAudioId() == ao.audioID));
	}

	/// <summary>
	/// サウンドのグローバル音量を設定する。
	/// </summary>
	/// <param name="volume"></param>
	public static void SetGlobalVolume(float volume)
	{
		AudioController.SetGlobalVolume(volume);
	}

	public static void ApplyVolume()
	{
		// Pushes every stored category volume back into AudioController.
		OBMEREX_SingletonMonoBehaviour<OBMEREX_AudioManager>.Instance._ApplyVolume();
	}

	/// <summary>
	/// カテゴリの音量を設定する。
	/// </summary>
	/// <param name="_category"></param>
	public static void SetCategoryVolume(string _category)
	{
		// Reads the stored volume and writes it to both places, which resyncs AudioController with
		// m_category. A category known to neither side reads as 1, and 1 is then sent to
		// AudioController.
		float volume = OBMEREX_AudioManager.GetCategoryVolume(_category);
		OBMEREX_AudioManager.SetCategoryVolume(_category, volume);
	}

	/// <summary>
	/// カテゴリの音量を設定する。
	/// </summary>
	/// <param name="_category"></param>
	/// <param name="_volume"></param>
	public static void SetCategoryVolume(string _category, float _volume)
	{
		AudioController.SetCategoryVolume(_category, _volume);
		// The stored copy is updated only if the category exists here or can be copied from
		// AudioController; otherwise only AudioController changes.
		OBMEREX_SingletonMonoBehaviour<OBMEREX_AudioManager>.Instance._SetCategoryVolume(_category, _volume);
	}

	/// <summary>
	/// カテゴリの音量を取得する。
	/// </summary>
	/// <param name="_category"></param>
	public static float GetCategoryVolume(string _category)
	{
		return OBMEREX_SingletonMonoBehaviour<OBMEREX_AudioManager>.Instance._GetCategoryVolume(_category);
	}

	public static float GetGlobalVolume()
	{
		return AudioController.GetGlobalVolume();
	}

	public static AudioItem GetAudioItem(string _audioID)
	{
		return AudioController.GetAudioItem(_audioID);
	}

	public static void DuckingMusic(string _category, float _volumePercentage, float _inDuaration, float _outDuaration)
	{
		// Acts on whichever category name is passed, not only BGM.
		OBMEREX_SingletonMonoBehaviour<OBMEREX_AudioManager>.Instance._DuckingMusic(_category, _volumePercentage, _inDuaration, _outDuaration);
	}

	public static void DuckingMusicEnd(string _category)
	{
		OBMEREX_SingletonMonoBehaviour<OBMEREX_AudioManager>.Instance._DuckingMusicEnd(_category);
	}

	public static void DuckingMusicForTime(string _category, float _volumePercentage, float _inDuaration, float _outDuaration, float _duckedTime)
	{
		OBMEREX_SingletonMonoBehaviour<OBMEREX_AudioManager>.Instance._DuckingMusicForTime(_category, _volumePercentage, _inDuaration, _outDuaration, _duckedTime);
	}

	public static void LowPassFilter(float _cutoffFrequency, float _lowpassResonaceQ = 1.0f, float _inDuaraion = 0.0f, float _outDuaration = 0)
	{
		// Applies only to tracked BGM entries that still have an AudioObject.
		OBMEREX_AudioObject[] _playingList = OBMEREX_AudioManager.GetPlayingAudioObjectsCategory(CategoryBGM);
		if(_playingList == null) return;

		foreach(OBMEREX_AudioObject ao in _playingList)
		{
			if(ao.GetAudioObject() != null)
			{
				ao.LowpassFilter(_cutoffFrequency, _lowpassResonaceQ, _inDuaraion, _outDuaration);
			}
		}
	}

	public static void LowPassFilterEnd()
	{
		OBMEREX_AudioObject[] _playingList = OBMEREX_AudioManager.GetPlayingAudioObjectsCategory(CategoryBGM);
		if(_playingList == null) return;

		foreach(OBMEREX_AudioObject ao in _playingList)
		{
			if(ao != null && ao.GetAudioObject() != null)
			{
				ao.LowpassFilterEnd();
			}
		}
	}

	//---------------------------------------
	// Local Method.
	protected override void Initialize()
	{
		base.Initialize();	// Don't remove.

		this.onStartMarker = null;
		this.onFinishMarker = null;

		// Must run once only, because Dictionary.Add throws on the duplicate BGM and SFX keys.
		this.SetupParameter();
	}

	/// <summary>
	/// Creates the BGM and SFX entries up front with volume 1 and their limits from m_polyphony.
	/// </summary>
	protected virtual void SetupParameter()
	{
		// BGMカテゴリの設定。
		var bgmCategory = new OBMEREX_AudioCategory(CategoryBGM, this._GetPolyphony(CategoryBGM));
		this.m_category.Add(bgmCategory.name, bgmCategory);

		// SEカテゴリの設定。
		var seCategory = new OBMEREX_AudioCategory("SFX", this._GetPolyphony("SFX"));
		this.m_category.Add(seCategory.name, seCategory);
	}

	/// <summary>
	/// カテゴリの音量を取得する。
	/// </summary>
	/// <param name="_category"></param>
	protected virtual float _GetCategoryVolume(string _category)
	{
		// An unknown category reads as full volume, 1.
		if(!this._ExsitCategoryCheck(_category)) return 1f;
		
		return this.m_category[_category].volume;
	}

	/// <summary>
	/// カテゴリの音量を設定する。
	/// </summary>
	/// <param name="_category"></param>
	/// <param name="_volume"></param>
	protected virtual void _SetCategoryVolume(string _category, float _volume)
	{
		// Silently ignored when the category is known to neither this manager nor AudioController.
		if(!this._ExsitCategoryCheck(_category)) return;

		OBMEREX_AudioCategory category = this.m_category[_category];
		category.volume = _volume;
	}

	protected virtual void Start()
	{
	}

	/// <summary>
	/// Starts at 0, so the first Update's delta covers all the time since startup.
	/// </summary>
	float m_lastUpdateTime;

	protected virtual void Update()
	{
		// Uses real time, so the delta is unaffected by Time.timeScale and keeps advancing while
		// the game is paused.
		var dt = Time.realtimeSinceStartup - this.m_lastUpdateTime;

		this.UpdatePlayList(dt);
			
		this.m_lastUpdateTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// 再生リストを更新する。
	/// </summary>
	/// <param name="_deltaTime"></param>
	private void UpdatePlayList(float _deltaTime)
	{
		if(this.m_category == null) return;

		// ループでコレクションの削除が不可能のため、逆にカウントを回す。
		foreach(var category in this.m_category)
		{
			var _list = category.Value.playList;

			for(int i = _list.Count - 1; i >= 0; i--)
			{
				var data = _list[i];

				// サウンドマーカーの更新。
				this.UpdateSoundMarker(data);

				// サウンドの更新。
				data.Update(_deltaTime);

				// 破棄可能の確認した後、削除する。
				if(data.CanDestroy())
				{
					// Clips are unloaded before the entry leaves the list and Clear runs on it
					// last.
					data.UnloadClips();
					_list.Remove(data);
					data.Clear();
				}
			}
		}
	}

	/// <summary>
	/// サウンドデータのマーカーを更新する。
	/// </summary>
	/// <param name="_data"></param>
	private void UpdateSoundMarker(OBMEREX_AudioObject _data)
	{
		// Each object carries its own marker data; objects without any are skipped.
		var markerAsset = _data.GetQueMarker();
		if(markerAsset == null) return;

		// Requires the object to have an AudioObject, since its audioTime is read unchecked.
		var time = _data.GetAudioObject().audioTime;

		for(int i = 0; i < markerAsset.GetMarkerLength(); i++)
		{
			var marker = markerAsset[i];

			// 開始マーカーの更新。
			if(_data.GetPreviousTime() <= marker.startTime && marker.startTime <= time)
			{
				if(_data.OnStartMarker != null)
				{
					_data.OnStartMarker(_data, marker);
				}

				if(this.onStartMarker != null)
				{
					this.onStartMarker(_data, marker);
				}
			}

			// 終了マーカーの更新。
			if(_data.GetPreviousTime() <= marker.finishTime && marker.finishTime <= time)
			{
				if(_data.OnFinishMarker != null)
				{
					_data.OnFinishMarker(_data, marker);
				}

				if(this.onFinishMarker != null)
		        {
					this.onFinishMarker(_data, marker);
		        }
			}
		}
	}

	/// <summary>
	/// 現在のカテゴリの音量を適用する。
	/// </summary>
	private void _ApplyVolume()
	{
		foreach(var category in this.m_category)
		{
			// カテゴリの音量を適用する。
			OBMEREX_AudioManager.SetCategoryVolume(category.Value.name);
		}
	}

	/// <summary>
	/// サウンドの再生。
	/// </summary>
	/// <param name="audioID"></param>
	/// <param name="worldPosition"></param>
	/// <param name="parentObj"></param>
	/// <param name="volume"></param>
	/// <param name="delay"></param>
	/// <param name="startTime"></param>
	/// <returns></returns>
	protected virtual OBMEREX_AudioObject _Play(string audioID, Vector3 worldPosition, Transform parentObj, float volume, float delay = 0, float startTime = 0)
	{
		// Only the category entry, voice limit and AudioController play decide the outcome; any of
		// them can make this return null.
		if(this.m_disableAudio) return null;

		if (audioID == null || audioID == string.Empty) {
			return null;
		}

		// サウンドデータの作成。
		OBMEREX_AudioObject data = this.CreateAudioData(audioID);
		if(data == null || data.GetAudioItem() == null) return null;

		// The return value is ignored; the call is made so the category entry exists before the
		// indexer near the end, which throws on a missing key.
		this._ExsitCategoryCheck(data.GetAudioItem().category.Name);

		// ポリフォニー値の確認。
		data = this.Polyphony(data);	// 制限を超えた時点で既存のサウンドを削除。
		// Polyphony may have stopped an older entry; it stays in playList until UpdatePlayList
		// finds it destroyable.
		if(data == null) return null;	// ポリフォニー当たって、再生出来なかった。

		// サウンドの再生。
		AudioObject ao = AudioController.Play(audioID, worldPosition, parentObj, volume, delay, startTime);
		if (ao == null) {
			return null;
		}

		// 再生。
		data.SetupPlay(ao, 0);

		// 管理リストに入れる。
		this.m_category[data.GetCategoryName()].playList.Add(data);

		return data;
	}

	/// <summary>
	/// BGM再生。
	/// </summary>
	/// <param name="a_id"></param>
	/// <returns></returns>
	protected virtual OBMEREX_AudioObject _PlayMusic(string a_id)
	{
		return this._PlayMusic(a_id, 0);
	}

	/// <summary>
	/// BGM再生。
	/// </summary>
	/// <param name="a_id"></param>
	/// <param name="a_startSamples"></param>
	/// <returns></returns>
	protected OBMEREX_AudioObject _PlayMusic(string a_id, int a_startSamples)
	{
		if(this.m_disableAudio) return null;

		if (a_id == null || a_id == string.Empty) {
			return null;
		}

		// サウンドデータの作成。
		OBMEREX_AudioObject data = this.CreateAudioData(a_id);
		if(data == null || data.GetAudioItem() == null) return null;
		this._ExsitCategoryCheck(data.GetAudioItem().category.Name);

		// ポリフォニー値の確認。
		data = this.Polyphony(data);	// 制限を超えた時点で既存のサウンドを削除。
		if(data == null) return null;	// ポリフォニー当たって、再生出来なかった。


		// 再生。
		AudioObject ao = AudioController.PlayMusic(a_id);
		if (ao == null) {
			return null;
		}

		// 再生を続行。
		data.SetupPlay(ao, a_startSamples);

		// 管理リストに入れる。
		this.m_category[data.GetCategoryName()].playList.Add(data);

		return data;
	}

	/// <summary>
	/// BGMを停止する。
	/// </summary>
	/// <param name="fadeOut"></param>
	/// <returns></returns>
	protected virtual bool _StopMusic(float fadeOut)
	{
		return AudioController.StopMusic(fadeOut);
	}

	/// <summary>
	/// サウンドを停止する。
	/// </summary>
	/// <param name="a_id"></param>
	/// <param name="fadeOutLength"></param>
	/// <returns></returns>
	protected virtual bool _Stop(string a_id, float fadeOutLength)
	{
		if(string.IsNullOrEmpty(a_id)) return false;

		// playList entries are not removed here; they leave only through UpdatePlayList once
		// CanDestroy is true.
		return AudioController.Stop(a_id, fadeOutLength);
	}

	/// <summary>
	/// BGMのダッキングを行う。
	/// </summary>
	/// <param name="_category"></param>
	/// <param name="_volumePercentage"></param>
	/// <param name="_inDuaration"></param>
	/// <param name="_outDuaration"></param>
	protected void _DuckingMusic(string _categoryName, float _volumePercentage, float _inDuaration, float _outDuaration)
	{
		// Any over the keys is a linear scan with the same result as ContainsKey; unknown
		// categories are ignored.
		if(!this.m_category.Any(c => c.Key == _categoryName)) return;
		
		var category = this.m_category[_categoryName];
		foreach(var _ao in category.playList)
		{
			if(_ao != null)
			{
				_ao.Ducking(_volumePercentage, _inDuaration, _outDuaration);
			}
		}
	}

	/// <summary>
	/// BGMのダッキングを終了させる。
	/// </summary>
	/// <param name="_category"></param>
	protected void _DuckingMusicEnd(string _categoryName)
	{
		if(!this.m_category.Any(c => c.Key == _categoryName)) return;

		var category = this.m_category[_categoryName];
		foreach(var _ao in category.playList)
		{
			if(_ao != null)
			{
				_ao.DuckingEnd();
			}
		}
	}

	/// <summary>
	/// BGMのダッキングを一定時間実行する。
	/// </summary>
	/// <param name="_category"></param>
	/// <param name="_volumePercentage"></param>
	/// <param name="_inDuaration"></param>
	/// <param name="_outDuaration"></param>
	/// <param name="_duckedTime"></param>
	protected void _DuckingMusicForTime(string _categoryName, float _volumePercentage, float _inDuaration, float _outDuaration, float _duckedTime)
	{
		if(!this.m_category.Any(c => c.Key == _categoryName)) return;
		
		var category = this.m_category[_categoryName];
		foreach(var _ao in category.playList)
		{
			if(_ao != null)
			{
				_ao.DuckingForTime(_volumePercentage, _inDuaration, _outDuaration, _duckedTime);
			}
		}
	}

	/// <summary>
	/// サウンドの再生データを作成する。
	/// </summary>
	/// <param name="_id"></param>
	/// <returns></returns>
	protected virtual OBMEREX_AudioObject CreateAudioData(string _id)
	{
		if(string.IsNullOrEmpty(_id)) return null;

		// sound data setup
		if(!AudioController.IsValidAudioID(_id)) return null;
		
		// Create new data
		OBMEREX_AudioObject data = new OBMEREX_AudioObject();
		// Every object shares the manager's single marker asset.
		data.Initialize(_id, false, this.m_markerAsset);
		return data;
	}

	/// <summary>
	/// カテゴリの再生しているオブジェクトデータを取得する。
	/// </summary>
	/// <param name="_category"></param>
	/// <returns></returns>
	protected virtual OBMEREX_AudioObject[] _GetPlayingAudioObjectsCategory(string _category)
	{
		// Unlike _ExsitCategoryCheck, this creates no entry for an unknown category and returns
		// null. The returned array is a copy, so callers can iterate it while Update removes
		// entries.
		if(!this.m_category.Any(c => c.Key == _category)) return null;
		
		return this.m_category[_category].playList.ToArray();
	}

	/// <summary>
	/// 全カテゴリの再生しているオブジェクトデータを取得する。
	/// </summary>
	/// <returns></returns>
	protected virtual OBMEREX_AudioObject[] _GetPlayingAudioObjects()
	{
		// Entries are concatenated in dictionary enumeration order, not by start time.
		List<OBMEREX_AudioObject> list = new List<OBMEREX_AudioObject>();

		foreach(var category in this.m_category)
		{
			list.AddRange(category.Value.playList);
		}

		return list.ToArray();
	}

	/// <summary>
	/// BGMが再生中かどうか調べる。
	/// </summary>
	/// <returns></returns>
	protected virtual bool _IsPlayingBGM()
	{
		if(!this.m_category.Any(c => c.Key == CategoryBGM)) return false;

		OBMEREX_AudioCategory category = this.m_category[CategoryBGM];
		if(category == null || category.playList.Count == 0) return false;

		// A stopped entry that is still waiting for removal does not count, because its
		// AudioObject must report playing.
		for(int i = 0; i < category.playList.Count; i++)
		{
			var ao = category.playList[i].GetAudioObject();
			if(ao != null && ao.IsPlaying())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// ポリフォニー値からサウンドリストによって、一番の落とすオブジェクトを選択し、削除する。
	/// 既存のリストが制限を超えていない場合は、何も削除されない。
	/// </summary>
	/// <param name="_data"></param>
	/// <returns>新規再生するデータ。ポリフォニー値が当たって、再生出来なかったら返すデータはnull。</returns>
	protected virtual OBMEREX_AudioObject Polyphony(OBMEREX_AudioObject _data)
	{
		// Worked case: limit 3, list priorities [5, 1 started at t4, 1 started at t10], new
		// priority 1. Count 3 reaches the limit. One entry outranks the new sound, which is fewer
		// than 3, so it goes ahead. The candidates are both 1s, sorted by priority then start
		// time, so the t4 entry is stopped. A limit of 0 makes every request in that category
		// return null.
		if(_data == null) return null;
		if(!this.m_isPolyphonyLimit) return _data;
		if(!this.m_category.Any(c => c.Key == _data.GetCategoryName())) return _data;

		OBMEREX_AudioCategory category = this.m_category[_data.GetCategoryName()];
		List<OBMEREX_AudioObject> _list = category.playList;


		int _polyphony = category.polyphony;

		// リストが制限を超えているか？
		if(_list.Count >= _polyphony)
		{
			// 高い優先度のサウンドを探して、数を確認する。
			List<OBMEREX_AudioObject> _overDataList = new List<OBMEREX_AudioObject>();
			
			foreach(var data in _list)
			{
				// 高い優先度のデータを探す。
				// ※ 優先度の値は大きければ大きいほど優先度が高い。
				if(data.GetPriority() > _data.GetPriority())
				{
					_overDataList.Add(data);
				}
			}

			// 高い優先度のサウンドが制限を超えているか？
			int _overDataListCount = _overDataList != null ? _overDataList.Count : 0;
			// Only entries strictly higher in priority than the new sound can block it.
			if(_overDataListCount >= _polyphony)
			{
				// 制限を超えているので、再生しない。
				return null;
			}


			// 削除用リスト。
			var deleteList = new List<OBMEREX_AudioObject>();
			foreach(var data in _list)
			{
				// 同じ優先度、または低い優先度のデータを探す。
				// ※ 優先度の値は大きければ大きいほど優先度が高い。
				if(data.GetPriority() <= _data.GetPriority())
				{
					deleteList.Add(data);
				}
			}

			// サウンドを削除する。
			if(deleteList.Count > 0)
			{
				// 削除する優先度順にソートする。
				System.Comparison<OBMEREX_AudioObject> c = new MultiKeyComp<OBMEREX_AudioObject>(
					(x, y) => ( x.GetPriority() - y.GetPriority() ),	// 優先度の昇順で並び替え。
					(x, y) => { return( OBMEREX_AudioManager.SortByStartPlayTime(x, y) ); }
				);

				deleteList.Sort(c);

				// 一番先に削除するサウンドを削除する。
				// ※ サウンドが停止するフラグのだけを立てているので、停止してからの再生リストから削除。
				if(deleteList[0].GetAudioObject() != null && 
					deleteList[0].GetAudioObject().subItem != null)	// あとすぐに削除するから、追加残り無いかダブルチェック入れました。
				{
					deleteList[0].GetAudioObject().Stop();
				}
			}
		}

		return _data;
	}

	/// <summary>
	/// 該当カテゴリのポリフォニー値を取得する。
	/// </summary>
	/// <param name="_category"></param>
	/// <returns></returns>
	private int _GetPolyphony(string _category)
	{
		// 50 is the limit whenever m_polyphony has no entry for the name.
		if(this.m_polyphony.Any(c => c.Key == _category) ){
			return this.m_polyphony[_category];
		}
		
		// 値が取得できなかったら、デフォルト値を返す。
		return 50;
	}

	/// <summary>
	/// 該当カテゴリがリストの中でチェックする。
	/// 管理リストになかったら、AudioControllerのカテゴリでチェックする。
	/// </summary>
	/// <param name="_category"></param>
	/// <returns></returns>
	private bool _ExsitCategoryCheck(string _category)
	{
		// Returns false only when neither this manager nor AudioController knows the category.
		// Copied entries start at volume 1, not at AudioController's volume.
		if(!this.m_category.Any(c => c.Key == _category))
		{
			AudioCategory _tempCategory = AudioController.GetCategory(_category);
			if(_tempCategory == null) return false;

			OBMEREX_AudioCategory category = new OBMEREX_AudioCategory(_tempCategory.Name, this._GetPolyphony(_tempCategory.Name));
			this.m_category.Add(category.name, category);
		}

		return true;
	}

	/// <summary>
	/// 開始再生時間の昇順で並び替える(Old→New)。
	/// </summary>
	/// <param name="a"></param>
	/// <param name="b"></param>
	/// <returns></returns>
	public static int SortByStartPlayTime(OBMEREX_AudioObject a, OBMEREX_AudioObject b)
	{
		// Only the sign of the difference matters: start times 3.0 and 5.0 give -1, so the older
		// entry sorts first.
		float _spanTime = a.GetStartPlayTime() - b.GetStartPlayTime();
		if(_spanTime > 0.0f)
		{
			return 1;
		}
		else if(_spanTime == 0.0f)
		{
			return 0;
		}
		else
		{
			return -1;
		}
	}

	//======================================
	public class MultiKeyComp<T>
	{
		/// <summary>
		/// Comparisons tried in order; the first nonzero result decides, and if all are zero the
		/// items compare equal.
		/// </summary>
		private System.Comparison<T>[] comps;
		public MultiKeyComp(params System.Comparison<T>[] c)
		{
			this.comps = c;
		}

		private int compare(T x, T y)
		{
			int n = 0;
			foreach(var f in this.comps)
			{
				if((n = f(x, y)) != 0) break;
			}

			return n;
		}

		/// <summary>
		/// Lets an instance be assigned directly to a Comparison&lt;T&gt;, as Polyphony does before
		/// sorting.
		/// </summary>
		public static implicit operator Comparison<T>(MultiKeyComp<T> arg)
		{
			return new Comparison<T>(arg.compare);
		}
	}
}
