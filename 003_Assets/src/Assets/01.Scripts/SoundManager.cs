/*
 * Plays background music (BGM), sound effects (SE) and voice lines through per-channel AudioSource
 * arrays that Awake adds to this GameObject, looking each sound up by name through the loader. A
 * BGM request on a channel that is already playing starts a SWITCH fade; Update fades every BGM
 * channel out and then starts the stored sound, while a request on an idle channel plays at once.
 * Sounds flagged for ducking lower chosen BGM channels when they start, and LateUpdate restores
 * those channels once the source channel stops. Mute for each category is recomputed every frame
 * from the option volumes in GlobalDataManager.optionData, which Awake loads before the first
 * UpdateMute call.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// 音関連を管理するクラス
/// </summary>
public class SoundManager : Singleton<SoundManager> {
	/// <summary>
	/// SetMute writes these defaults back into the options when unmuting, so unmuting restores the
	/// default level rather than any earlier user value.
	/// </summary>
	const float kBgmDefaultVolume = 0.8f;       // BGMデフォルトの音量（ユーザーが音量を変更できるまでは高くなる設定）
	const float kSeDefaultVolume = 1.0f;        // SEデフォルトの音量
	const float kVoiceDefaultVolume = 1.0f;     // VOICEデフォルトの音量

	public AudioListener audioListener;         // リスナーコンポーネント
	public Evac_SoundLoadManager loader;		// ローダー

	/// <summary>
	/// Real time of the previous Update, used only for the BGM fade delay so that the delay runs
	/// down in unscaled time.
	/// </summary>
	float beforeTime;							// 前のフレームの時間

	/// <summary>
	/// The player arrays are sized by the channel enum's MAX members and indexed by (int)channel;
	/// the MAX value itself doubles as the "all channels" argument of the Is/Stop methods.
	/// </summary>
	AudioSource[] bgmPlayer = new AudioSource[(int)Evac_SoundDefine.CHANNEL.BGM_MAX];				// BGMプレイヤー
	AudioSource nguiPlayer;         // NGUIフレームワーク用汎用プレイヤー

	/// <summary>
	/// Holds the intro clip name last played on each BGM channel, so the next play on that channel
	/// can find and stop the paired loop channel.
	/// </summary>
	string[] prevIntroBgmName = new string[(int)Evac_SoundDefine.CHANNEL.BGM_MAX];	// 以前イントロで再生したBGM
	AudioSource[] sePlayer = new AudioSource[(int)Evac_SoundDefine.CHANNEL.SE_MAX];					// SEプレイヤー
	AudioSource[] voicePlayer = new AudioSource[(int)Evac_SoundDefine.CHANNEL.VOICE_MAX];			// VOICEプレイヤー

	float masterVolume = 1.0f;					// マスター音量
	float bgmVolume = kBgmDefaultVolume;		// BGM音量
	float seVolume = kSeDefaultVolume;			// SE音量
	float voiceVolume = kVoiceDefaultVolume;	// VOICE音量

	/// <summary>
	/// Indexed like sePlayer and stepped once per frame in Update, with each channel fading
	/// independently.
	/// </summary>
	FADEVALUE[] sePlayerFadeValue = new FADEVALUE[(int)Evac_SoundDefine.CHANNEL.SE_MAX];			// SEプレイヤーのフェード値

	/// <summary>
	/// Volume each BGM channel was started at, recorded in PlayForceSound; ducking scales from this
	/// value and restores to it, not to the channel's current volume.
	/// </summary>
	float[] bgmChannelSrcVolumeList = new float[(int)Evac_SoundDefine.CHANNEL.BGM_MAX];				// 各チャンネルのプレイヤー音量

	//
	// フェード関連
	//
	float fadeVolume;				// BGMフェード音量
	/// <summary>
	/// One BGM fade shared by all BGM channels; a new PlaySwitchBGM or FadeOutBGM call overwrites
	/// any fade already running.
	/// </summary>
	float fadeTimeMax;				// BGMフェード時間
	float fadeTime;					// BGM現在のフェード時間
	float fadeDelay;				// BGMフェード遅延時間
	FADETYPE fadeType;				// BGMフェードの種類

	// フェードの種類
	enum FADETYPE
	{
		NONE = 0,			// フェード無し
		IN,					// フェードイン
		OUT,				// フェードアウト
		/// <summary>
		/// Fades volume like OUT, then starts switchBgmData when the fade time is reached.
		/// </summary>
		SWITCH,				// 曲の切り替え
		MAX,
	}

	// フェードの値
	struct FADEVALUE
	{
		public float fadeVolume;        // フェード音量
		public float fadeTimeMax;       // フェード時間
		public float fadeTime;          // 現在のフェード時間
		public float fadeDelay;         // フェード遅延時間
		public FADETYPE fadeType;       // フェードの種類
	}

	//
	// 再生ボイス関連
	//
	bool isDucking;								// ダッキング中か
	Evac_SoundDefine.SOUND_TYPE duckingFromSoundType;	// ダッキング元の音声タイプ
	Evac_SoundDefine.CHANNEL duckingFromChannel;		// ダッキング元のチャンネル
	Evac_SoundData switchBgmData;							// 切り替え後のBGM
	/// <summary>
	/// This list and duckingChannelVolumeList are parallel: entry i of the volume list is the saved
	/// volume for channel i of the channel list.
	/// </summary>
	List<Evac_SoundDefine.CHANNEL> duckingChannelList = new List<Evac_SoundDefine.CHANNEL>();		// ダッキング対象のチャンネルリスト
	List<float> duckingChannelVolumeList = new List<float>();				// ダッキング対象のチャンネル別音量リスト

	// リスナー処理を有効化するか？
	public void EnableAudioListener ( bool enable )
	{
		audioListener.enabled = enable;
	}

	// 汎用BGM再生
	public void PlayBGM ( string fileName )
	{
		// Unknown names return quietly without touching any player.
		Evac_SoundData sd = loader.FindSoundDataFromName( fileName, Evac_SoundDefine.SOUND_TYPE.BGM );
		if ( sd == null ) return;

		// For example, a request for a channel-1 track while channel 1 plays cross-fades; if
		// channel 1 is idle, the track starts immediately at full volume.
		if ( IsPlayingBGM( sd.ch ) == true ) {
			PlaySwitchBGM( sd );
		} else {
			PlayForceBGM( sd );
		}
	}

	// SE再生
	public void PlaySE ( string fileName)
	{
		Evac_SoundData sd = loader.FindSoundDataFromName( fileName, Evac_SoundDefine.SOUND_TYPE.SE );
		if ( sd == null ) return;

		// Ducking is applied before the sound starts, so the BGM is already lowered on the first
		// frame of the SE.
		SetDucking( sd );
		PlayForceSound( sePlayer, seVolume, sd );
	}

	// ボイス再生
	public void PlayVOICE ( string fileName )
	{
		Evac_SoundData sd = loader.FindSoundDataFromName( fileName, Evac_SoundDefine.SOUND_TYPE.VOICE );
		if ( sd == null ) return;

		SetDucking( sd );
		PlayForceSound( voicePlayer, voiceVolume, sd );
	}

	// BGMを再生しているか
	// ch:指定チャンネル（指定し無い場合は全チャンネルを探す）
	public bool IsPlayingBGM ( Evac_SoundDefine.CHANNEL ch = Evac_SoundDefine.CHANNEL.BGM_MAX )
	{
		return IsPlaying( bgmPlayer, ch, Evac_SoundDefine.CHANNEL.BGM_MAX );
	}

	// SEを再生しているか
	// ch:指定チャンネル（指定し無い場合は全チャンネルを探す）
	public bool IsPlayingSE ( Evac_SoundDefine.CHANNEL ch = Evac_SoundDefine.CHANNEL.SE_MAX )
	{
		return IsPlaying( sePlayer, ch, Evac_SoundDefine.CHANNEL.SE_MAX );
	}

	// VOICEを再生しているか
	// ch:指定チャンネル（指定し無い場合は全チャンネルを探す）
	public bool IsPlayingVOICE ( Evac_SoundDefine.CHANNEL ch = Evac_SoundDefine.CHANNEL.VOICE_MAX )
	{
		return IsPlaying( voicePlayer, ch, Evac_SoundDefine.CHANNEL.VOICE_MAX );
	}

	// BGMを停止
	// ch:指定チャンネル（指定し無い場合は全チャンネル）
	public void StopBGM ( Evac_SoundDefine.CHANNEL ch = Evac_SoundDefine.CHANNEL.BGM_MAX )
	{
		// StopSound turns any BGM stop into a fade-out of every BGM channel, so ch does not narrow
		// a BGM stop.
		StopSound( bgmPlayer, ch, Evac_SoundDefine.CHANNEL.BGM_MAX );
	}

	// SEを停止
	// ch:指定チャンネル（指定し無い場合は全チャンネル）
	public void StopSE ( Evac_SoundDefine.CHANNEL ch = Evac_SoundDefine.CHANNEL.SE_MAX )
	{
		StopSound( sePlayer, ch, Evac_SoundDefine.CHANNEL.SE_MAX );
	}

	// VOICEを停止
	// ch:指定チャンネル（指定し無い場合は全チャンネル）
	public void StopVOICE ( Evac_SoundDefine.CHANNEL ch = Evac_SoundDefine.CHANNEL.VOICE_MAX )
	{
		StopSound( voicePlayer, ch, Evac_SoundDefine.CHANNEL.VOICE_MAX );
	}

	// 音関連をミュート設定する
	public void UpdateMute()
	{
		bool isMute;

		// Option volumes below 0.0001 count as muted; in this class the option volumes drive only
		// the mute flags, not AudioSource volume.
		isMute = ( Singleton<GlobalDataManager>.Instance.optionData.bgmVolume < 0.0001f ) ? true : false;
		for ( int i = 0; i < (int)Evac_SoundDefine.CHANNEL.BGM_MAX; i++ ) {
			bgmPlayer[i].mute = isMute;
		}

		isMute = ( Singleton<GlobalDataManager>.Instance.optionData.seVolume < 0.0001f ) ? true : false;
		for ( int i = 0; i < (int)Evac_SoundDefine.CHANNEL.SE_MAX; i++ ) {
			sePlayer[i].mute = isMute;
		}

		isMute = ( Singleton<GlobalDataManager>.Instance.optionData.voiceVolume < 0.0001f ) ? true : false;
		for ( int i = 0; i < (int)Evac_SoundDefine.CHANNEL.VOICE_MAX; i++ ) {
			voicePlayer[i].mute = isMute;
		}

	}

	//
	// 音量取得
	//
	public float GetBgmVolume { get { return bgmVolume; } }
	public float GetSeVolume { get { return seVolume; } }
	public float GetVoiceVolume { get { return voiceVolume; } }
	/// <summary>
	/// Returns the in-memory category volume, not the saved option value; unlisted types give 0.
	/// </summary>
	public float GetVolume( Evac_SoundDefine.SOUND_TYPE type )
	{
		float result = 0.0f;
		switch( type ) {
		case Evac_SoundDefine.SOUND_TYPE.BGM:	result = bgmVolume; break;
		case Evac_SoundDefine.SOUND_TYPE.SE:	result = seVolume; break;
		case Evac_SoundDefine.SOUND_TYPE.VOICE:	result = voiceVolume; break;
		}
		return result;
	}

	// ミュート状態か取得
	public bool IsMute( Evac_SoundDefine.SOUND_TYPE type ) 
	{
		// Reading channel 0 is enough because UpdateMute gives every channel of a category the
		// same mute flag.
		bool isMute = false;

		switch( type ) {
		case Evac_SoundDefine.SOUND_TYPE.BGM:	isMute = bgmPlayer[0].mute; break;
		case Evac_SoundDefine.SOUND_TYPE.SE:	isMute = sePlayer[0].mute; break;
		case Evac_SoundDefine.SOUND_TYPE.VOICE:	isMute = voicePlayer[0].mute; break;
		}
		return isMute;
	}

	// ミュート設定を行う
	public bool SetMute ( bool isMute, Evac_SoundDefine.SOUND_TYPE type ) {
		switch( type ) {
		// Mute is expressed through the option volume because UpdateMute rebuilds the mute flags
		// from these values every frame and would overwrite a flag set directly.
		case Evac_SoundDefine.SOUND_TYPE.BGM:	Singleton<GlobalDataManager>.Instance.optionData.bgmVolume = isMute ? 0.0f : kBgmDefaultVolume;	break;
		case Evac_SoundDefine.SOUND_TYPE.SE:	Singleton<GlobalDataManager>.Instance.optionData.seVolume = isMute ? 0.0f : kSeDefaultVolume;		break;
		case Evac_SoundDefine.SOUND_TYPE.VOICE:	Singleton<GlobalDataManager>.Instance.optionData.voiceVolume = isMute ? 0.0f : kVoiceDefaultVolume;	break;
		}

		UpdateMute();
		// The result is read back from the players after UpdateMute, so it reports the applied
		// state.
		return IsMute( type );
	}

	// ミュート設定のトグルを行う
	public bool ToggleMute ( Evac_SoundDefine.SOUND_TYPE type )
	{
		return SetMute( !IsMute( type ), type );
	}

	// サウンド設定を保存する
	public void SaveOption()
	{
		// Persists the current option data; Awake reads it back with LoadSerializeData.
		Singleton<PlayerDataManager>.Instance.SaveSerializeData<SaveDataOption> ( Singleton<GlobalDataManager>.Instance.optionData );
	}

	//
	// 共通処理
	//
	void Awake()
	{
        // プレイヤーを生成
        nguiPlayer = gameObject.AddComponent<AudioSource>();
		// All AudioSources live on this one GameObject, one per channel per category, plus the
		// separate nguiPlayer.
		for ( int i=0; i<(int)Evac_SoundDefine.CHANNEL.BGM_MAX; i++ ) {
			bgmPlayer[i] = gameObject.AddComponent<AudioSource>();
		}
        for ( int i=0; i<(int)Evac_SoundDefine.CHANNEL.SE_MAX; i++ ) {
			sePlayer[i] = gameObject.AddComponent<AudioSource>();
		}
		for ( int i=0; i<(int)Evac_SoundDefine.CHANNEL.VOICE_MAX; i++ ) {
			voicePlayer[i] = gameObject.AddComponent<AudioSource>();
		}
		
		// フェード値は初期化
		for ( int i=0; i<sePlayerFadeValue.Length; i++ ) {
			sePlayerFadeValue[i].fadeType = FADETYPE.NONE;
		}

		// サウンド設定をロード
		Singleton<GlobalDataManager>.Instance.optionData = Singleton<PlayerDataManager>.Instance.LoadSerializeData<SaveDataOption>();
		// With no saved data, fresh defaults are used so later reads of optionData do not hit
		// null.
		if( Singleton<GlobalDataManager>.Instance.optionData == null ) {
			Singleton<GlobalDataManager>.Instance.optionData = new SaveDataOption();
		}

		// 音量関連初期設定
        bgmVolume = kBgmDefaultVolume;
		seVolume  = kSeDefaultVolume;
		voiceVolume = kVoiceDefaultVolume;

        // Runs after the option load, since UpdateMute dereferences optionData.
        UpdateMute();
	}


	// Use this for initialization
	void Start () {
		// Seeds the timestamp so the first Update's real-time delta is one frame, not the time
		// since startup.
		beforeTime = Time.realtimeSinceStartup;
	}

	void OnDestroy()
	{
		loader.ReleaseAll();
	}

	// Update is called once per frame
	void Update () {

		// 音声関連を更新
		UpdateMute();

		//
		// フェード関連
		//
        if ( fadeType != FADETYPE.NONE )
		{
			// The delay counts down in real time, but fade progress uses the scaled
			// Time.deltaTime, so with timeScale 0 the delay expires yet the fade does not advance.
			if (fadeDelay > 0) {
				fadeDelay -= Time.realtimeSinceStartup - beforeTime;
			} else {
				fadeTime += Time.deltaTime;
				// On the frame the fade ends, fadeType becomes NONE before the volume switch
				// below, so that frame writes no fade volume; for SWITCH the volume set by
				// PlayForceBGM stands.
				if( fadeTime > fadeTimeMax ) {
					fadeTime = fadeTimeMax;

					if( fadeType == FADETYPE.OUT ) {
						// アウトフェードで停止させる
						for ( int i=0; i<(int)Evac_SoundDefine.CHANNEL.BGM_MAX; i++ ) {
							bgmPlayer[i].Stop();
						}
					} else if( fadeType == FADETYPE.SWITCH ) {
						// 曲の切り替え
						PlayForceBGM( switchBgmData );
						switchBgmData = null;
					}

					fadeType = FADETYPE.NONE;
				}

				// 各フェズの処理
				float time = fadeTime / fadeTimeMax;
				switch( fadeType ) {
				case FADETYPE.IN:
					for ( int i=0; i<(int)Evac_SoundDefine.CHANNEL.BGM_MAX; i++ ) {
						bgmPlayer[i].volume = fadeVolume * time;
					}
					break;
				case FADETYPE.OUT:
				case FADETYPE.SWITCH:
					for ( int i=0; i<(int)Evac_SoundDefine.CHANNEL.BGM_MAX; i++ ) {
						bgmPlayer[i].volume = fadeVolume * ( 1.0f - time );
					}
					break;
				}
			}

		}

		// SEのフェード
		for ( int i=0; i<sePlayerFadeValue.Length; i++ ) {
			if( sePlayerFadeValue[i].fadeType != FADETYPE.NONE ) {
				if (sePlayerFadeValue[i].fadeDelay > 0) {
					// Unlike the BGM fade, the SE delay uses scaled Time.deltaTime.
					sePlayerFadeValue[i].fadeDelay -= Time.deltaTime;
				} else {
					sePlayerFadeValue[i].fadeTime += Time.deltaTime;
					if ( sePlayerFadeValue[i].fadeTime > sePlayerFadeValue[i].fadeTimeMax ) {
						sePlayerFadeValue[i].fadeTime = sePlayerFadeValue[i].fadeTimeMax;
						if( sePlayerFadeValue[i].fadeType == FADETYPE.OUT ) {
							// Only an OUT fade stops the channel; a finished SE SWITCH fade starts
							// nothing.
							sePlayer[i].Stop();
						}
						sePlayerFadeValue[i].fadeType = FADETYPE.NONE;
					}

					float time = sePlayerFadeValue[i].fadeTime / sePlayerFadeValue[i].fadeTimeMax;
					switch( sePlayerFadeValue[i].fadeType ) {
					case FADETYPE.IN:
						sePlayer[i].volume = sePlayerFadeValue[i].fadeVolume * time;
						break;
					case FADETYPE.OUT:
					case FADETYPE.SWITCH:
						sePlayer[i].volume = sePlayerFadeValue[i].fadeVolume * ( 1.0f - time );
						break;
					}
				}
			}
		}

		// Stored last so the next frame's BGM delay measures exactly one frame of real time.
		beforeTime = Time.realtimeSinceStartup;
    }

	void LateUpdate ()
	{
		//
		// ダッキング処理を行う
		//
		if ( isDucking == true ) {
			// ダッキング元の音声をチェックし、再生が終わっている場合はダッキング解除
			if( duckingFromSoundType == Evac_SoundDefine.SOUND_TYPE.BGM ) {
				// LateUpdate runs after every Update, so a source that stopped this frame is seen
				// the same frame.
				if( IsPlayingBGM( duckingFromChannel ) == false ) {
					isDucking = false;
				}
			} else if ( duckingFromSoundType == Evac_SoundDefine.SOUND_TYPE.SE ) {
				if( IsPlayingSE( duckingFromChannel ) == false ) {
					isDucking = false;
				}
			} else if ( duckingFromSoundType == Evac_SoundDefine.SOUND_TYPE.VOICE ) {
				if( IsPlayingVOICE( duckingFromChannel ) == false ) {
					isDucking = false;
				}
			}

			if( isDucking == false ) {
				for( int i = 0; i < duckingChannelList.Count; i++ ) {
					// Restores each ducked channel to its saved start volume, overwriting whatever
					// volume it has now, then empties both lists so this runs once.
					bgmPlayer[(int)duckingChannelList[i]].volume = duckingChannelVolumeList[i];
				}
				duckingChannelList.Clear();
				duckingChannelVolumeList.Clear();
			}
		}
	}

	// 再生中か
	bool IsPlaying ( AudioSource[] player, Evac_SoundDefine.CHANNEL ch, Evac_SoundDefine.CHANNEL max )
	{
		// Passing the MAX value checks every channel and is true if any one is playing.
		if( ch == max ) {
			for ( int i = 0; i < (int)max; i++ ) {
				if( player[i].isPlaying == true ) {
					return true;
				}
			}
		} else {
			return player[(int)ch].isPlaying;
		}

		return false;
	}

	// 停止させる
	void StopSound ( AudioSource[] player, Evac_SoundDefine.CHANNEL ch, Evac_SoundDefine.CHANNEL max )
	{
		// BGMの場合はフェードアウトさせるように変更
		if ( player == bgmPlayer ) {
			// BGM is never stopped abruptly here; every BGM channel fades out over stopFadeTime
			// and is stopped by Update.
			FadeOutBGM(Evac_SoundDefine.Bgm.stopFadeTime);
		} else if( ch == max ) {
			for ( int i = 0; i < (int)max; i++ ) {
				player[i].Stop();
			}
		} else {
			player[(int)ch].Stop();
		}
	}

	// 曲を切り替えて再生する
	void PlaySwitchBGM ( Evac_SoundData sd )
	{
		fadeDelay   = 0;
		// The fade starts from the target channel's volume but is applied to all BGM channels in
		// Update.
		fadeVolume	= bgmPlayer[(int)sd.ch].volume;
		fadeTimeMax	= Evac_SoundDefine.Bgm.switchTime;
		fadeTime    = 0;
		fadeType	= FADETYPE.SWITCH;
		switchBgmData = sd;
	}

	// 曲の切り替えを行わずにすぐ再生する
	void PlayForceBGM ( Evac_SoundData sd )
	{
		SetDucking( sd );
		PlayForceSound( bgmPlayer, bgmVolume, sd );
	}

	// 音を強制的に再生する（BGM、SE共通）
	void PlayForceSound ( AudioSource[] player, float srcVolume, Evac_SoundData sd )
	{
		// Example: sd.volume 0.5, masterVolume 1.0 and bgmVolume 0.8 give a playing volume of 0.4.
		float volume = sd.volume * masterVolume * srcVolume;

		if ( player == bgmPlayer) {
			// BGMイントロがある場合
			if ( prevIntroBgmName[(int)sd.ch] != null ) {
				// イントロから再生したときのループ音源を停止
				Evac_SoundData intro_bgm = loader.FindSoundDataFromName( prevIntroBgmName[(int)sd.ch], Evac_SoundDefine.SOUND_TYPE.MAX );
				if ( intro_bgm != null && intro_bgm.bgmType == Evac_SoundDefine.BGM_TYPE.INTRO ) {
					Evac_SoundData loop_bgm = loader.FindSoundDataFromName( intro_bgm.loopModeFileName, Evac_SoundDefine.SOUND_TYPE.MAX );
					if ( loop_bgm != null ) {
						player[(int)loop_bgm.ch].Stop(); // ループの方を止めておかないと、止まらず、ミュートも出来ない
						player[(int)loop_bgm.ch].clip = null;
					}
				}
			}

			// ダッキング処理のため、BGM音量をセーブ
			bgmChannelSrcVolumeList[(int)sd.ch] = volume;

			// Cleared here and set again below only when the new sound is itself an intro.
			prevIntroBgmName[(int)sd.ch] = null;
		}

		// 無音にもトラックは使用されているので
		// 全てのトラックを利用できなくなる前に止めておく
		player[(int)sd.ch].Stop();

		player[(int)sd.ch].clip = sd.ac;
		player[(int)sd.ch].volume = volume;
		player[(int)sd.ch].loop = sd.loop;

		// なぜか18Fだけ再生する
		player[(int)sd.ch].timeSamples = 1152;

		player[(int)sd.ch].Play();

		// BGMイントロがある場合
		if ( sd.bgmType == Evac_SoundDefine.BGM_TYPE.INTRO ) {
			prevIntroBgmName[(int)sd.ch] = sd.fileName;

			// ループ再生を開始
			Evac_SoundData loop_bgm = loader.FindSoundDataFromName( sd.loopModeFileName, Evac_SoundDefine.SOUND_TYPE.MAX );

			// The loop uses its own data volume with the same master and category factors as the
			// intro.
			player[(int)loop_bgm.ch].Stop();
			player[(int)loop_bgm.ch].clip = loop_bgm.ac;
			player[(int)loop_bgm.ch].volume = loop_bgm.volume * masterVolume * srcVolume;

			// ダッキング処理のため、BGM音量をセーブ
			if ( player == bgmPlayer ) {
				bgmChannelSrcVolumeList[(int)loop_bgm.ch] = player[(int)loop_bgm.ch].volume;
			}

			player[(int)loop_bgm.ch].loop = loop_bgm.loop;
			player[(int)loop_bgm.ch].Play( (ulong) loop_bgm.introDelay );
		}
	}

	// ファイル名からダッキング指定
	void SetDucking ( Evac_SoundData sd )
	{
		// Only sounds whose data enables ducking change BGM volumes; others leave any running duck
		// in place.
		if ( sd.isDucking == true ) {
			// すでにダッキング中の場合はダッキング解除
			if (isDucking == true) {
				for (int t = 0; t < duckingChannelList.Count; t++) {
					bgmPlayer[(int)duckingChannelList[t]].volume = duckingChannelVolumeList[t];
				}
			}

			// ダッキング指定
			isDucking = true;
			duckingFromSoundType = sd.type;
			duckingFromChannel = sd.ch;

			// The channel list is copied, so later changes to sd.duckingBgmCh do not affect the
			// running duck.
			duckingChannelList = new List<Evac_SoundDefine.CHANNEL>( sd.duckingBgmCh );

			// ダッキング前のチャンネル音量をセーブしておく
			duckingChannelVolumeList = new List<float>();
			for ( int i = 0; i < duckingChannelList.Count; i++ ) {
				int channel = (int)duckingChannelList[i];
				duckingChannelVolumeList.Add( bgmChannelSrcVolumeList[channel] );

				// Example: a channel started at 0.8 with duckingVolume 0.5 plays at 0.4 until the
				// duck ends.
				bgmPlayer[channel].volume = bgmChannelSrcVolumeList[channel] * sd.duckingVolume;
			}
		}
	}
	
	/// <summary>
	/// Fades all BGM channels out from channel 0's current volume over time seconds after delayTime
	/// real seconds, then Update stops them.
	/// </summary>
	public void FadeOutBGM(float time, float delayTime=0)
	{
		fadeDelay   = delayTime;
		fadeVolume	= bgmPlayer[0].volume;
		fadeTimeMax	= time;
		fadeTime    = 0;
		fadeType	= FADETYPE.OUT;
	}

    // ヘルプ：BGM音量（0.0 - 1.0）を取得する（ただし、そんなに正確な値を出してくれないかもw）
    public float GetBGMVolume() {
        // Reads channel 0 only; other BGM channels may differ during ducking or with intro and
        // loop volumes.
        return bgmPlayer[0].volume;
    }

    // ヘルプ：BGM音量（0.0 - 1.0）を手動で設定する
    public void SetBGMVolume(float volume) {
        // Sets the live volume on every BGM channel without updating bgmChannelSrcVolumeList, so a
        // later ducking restore returns to the recorded start volumes.
        for (int i = 0; i < (int)Evac_SoundDefine.CHANNEL.BGM_MAX; i++) {
            bgmPlayer[i].volume = volume;
        }
    }
}
