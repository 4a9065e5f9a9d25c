/*
 * Shows the details popup for one photo: its number and level, the image loaded from an asset
 * bundle, a zoom view, and an optional voice with a level gauge. Initialize collects the zoom
 * tweens, hides the gauge and sets the shared static indicator flag. SetParam stores the photo and
 * starts LoadPhotoImage, which retries the bundle download until a texture loads, then shows it
 * and registers any voice clip with the sound loader under this.name. CallEvent handles button
 * names: zoom in or out, play the voice, or explain the unlock rule. OnDestroy stops the voice,
 * unloads the bundle and releases the clip registered under the same name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CynoLor;
using AssetBundleManagerCS;

namespace GameMenu
{
	/*
	===========================================================================
	フォトの詳細ポップアップウィンドウクラス
	===========================================================================
	*/
	public class GameMenuPhotoPopupWindowDetails : Evac_PopupWindow
	{
		//=========================================================================
		// 定数
		//=========================================================================
		//フォトのフェード時間
		private const float FADE_TIME_MAX = 0.2f;
		//サンプリング時のレベル
		private const int SAMPLING_LEVEL = 256;

		//=========================================================================
		// 変数(SerializeField)
		//=========================================================================
		[SerializeField]
		private UILabel photoNo					= null;
		[SerializeField]
		private UILabel photoLevel				= null;
		[SerializeField]
		private FTween photoInTween				= null;
		[SerializeField]
		private UITexture photoImage			= null;
		[SerializeField]
		private UITexture photoFocus			= null;
		[SerializeField]
		private UISprite voiceIcon				= null;
		[SerializeField]
		private GameObject voiceRoot			= null;
		[SerializeField]
		private GameObject popupVoiceReleaseInfo = null;			// 上位のLvで開放されるボイス通知用ポップアップ

		/// <summary>
		/// Gauge segments are lit from index 0 upward; how many are lit follows the measured voice
		/// level.
		/// </summary>
		[SerializeField]
		private UISprite[] voiceGauge			= null;
		
		//=========================================================================
		// メンバ変数
		//=========================================================================
		private AssetBundleManager assetManager	= new AssetBundleManager();
		private Photo photoData					= null;

		/// <summary>
		/// Filled only when the bundle loads and voiceIcon is enabled; while it stays null,
		/// PlayVoice returns at once.
		/// </summary>
		private AudioClip voiceClip				= null;

		/// <summary>
		/// Scales the tiny mean sample amplitude into roughly the 0 to 1 range that the gauge count
		/// expects.
		/// </summary>
		private float VOLUME_POWER				= 20.0f;
		/// <summary>
		/// Reused each frame as the output sample buffer, so nothing is allocated while the voice
		/// plays.
		/// </summary>
		private float[] sampling				= new float[SAMPLING_LEVEL];

		/// <summary>
		/// Every FTween on photoFocus; they are played together, forward to zoom in and in reverse
		/// to zoom out.
		/// </summary>
		private FTween[] imageTweens			= null;
		private int gaugeLength					= 0;

		private float bgmVolume					= -1.0f;

		/// <summary>
		/// Gauge decay state lives in fields, so it carries over between frames and is not reset
		/// when PlayVoice starts again.
		/// </summary>
		private float fadeVolumeMax				= 0.0f;
		private float fadeVolume				= 0.0f;
		private float fadeTime					= 0.0f;

		/// <summary>
		/// Set while the retry popup is open; LoadPhotoImage waits on it, and RetryCallback clears
		/// it.
		/// </summary>
		private bool waitRetry					= false;


		//=============================================================================
		/*!
		 * @brief 終了処理
		 * @param[in] none
		 * @retval none
		*/
		//=============================================================================
		private void OnDestroy()
		{
			// Clears the static flag that Initialize set, since the flag is shared across
			// AssetBundleManager instances.
			AssetBundleManager.activeIndicator = false;
			if (Singleton<SoundManager>.Instance != null)
			{
				Singleton<SoundManager>.Instance.StopVOICE(Evac_SoundDefine.CHANNEL.BGM_INTRO_LOOP);
			}

			assetManager.UnloadAssetBudle(true);

			if (Singleton<SoundManager>.Instance != null)
			{
				// Releases the voice that LoadPhotoImage registered under this.name; the two calls
				// must use the same name.
				Singleton<SoundManager>.Instance.loader.Release(this.name, Evac_SoundDefine.SOUND_TYPE.VOICE);
			}

			photoImage.mainTexture = null;
			photoFocus.mainTexture = null;

			voiceClip = null;
		}

		//=============================================================================
		/*!
		 * @brief PopupWindowの初期化
		 * @param[in] input			入力時のコールバック
		 * @param[in] close			時のコールバック
		 * @retval none
		*/
		//=============================================================================
		public override void Initialize(Evac_PopupWindowManager.InputCallback input, Evac_PopupWindowManager.CloseCallback close)
		{
			// Set before the base Initialize so the loading indicator is active for the download
			// that SetParam starts.
			AssetBundleManager.activeIndicator = true;

			//PopupWindowクラスのInitializeを呼び出す
			base.Initialize(input, close);

			//フォト拡大用のTweenを取得する
			imageTweens = photoFocus.GetComponents<FTween>();

			//ボイスゲージの個数を取得する
			gaugeLength = voiceGauge.Length;
			// Every gauge segment starts hidden and becomes visible only while PlayVoice runs.
			for (int i = 0; i < gaugeLength; i ++)
			{
				voiceGauge[i].alpha = 0.0f;
			}

			//BGMの音量を取得する
			bgmVolume = Singleton<SoundManager>.Instance.GetBGMVolume();
		}

		//=============================================================================
		/*!
		 * @brief 詳細画像用情報の取得
		 * @param[in] photo		フォト情報
		 * @retval none
		*/
		//=============================================================================
		public void SetParam(Photo photo)
		{
			//引数のフォト情報を保存しておく
			photoData = photo;

			//上の情報を設定する
			//-------------------------------
			//フォトNo.
			photoNo.text	 = string.Format("[i]PHOTO No : {0:D4}", photo.PhotoNo);
			//フォトレベル
			photoLevel.text = "[b][i]" + photo.PhotoLv;

			//そもそも、ボイスを持っていないフォトならボイス表示を非表示にする
			voiceRoot.SetActive(photo.VoiceUnlockLv > 0);
			//ボイスが解放されていなければ、アイコンをグレー表示にする
			voiceIcon.color = photo.IsVoiceUnlock ? Color.white : Color.gray;

			//フェードイン終了時にコライダーを有効にする
			photoInTween.onFinished = (tween) => { photoInTween.cachedCollider.enabled = true; };
			//フォト画像ロード中インジケーターを表示する
			Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("FirstLoadPhotoImage", true);
			//フォト画像をロードして表示する
			StartCoroutine(LoadPhotoImage());
		}

		//=============================================================================
		/*!
		 * @brief PopupWindowの呼び出しイベント
		 * @param[in] buttonName		カテゴリの名前
		 * @retval none
		*/
		//=============================================================================
		public void CallEvent(string buttonName)
		{
			switch (buttonName)
			{
			//フォト画像を拡大する
			case "PhotoImage":
				ZoomImage(true);
				break;
			//拡大したフォト画像を戻す
			case "PhotoFocus":
				ZoomImage(false);
				break;
			//ボイスボタンが押されたらボイスを再生する
			case "ButtonVoice":
				// photoData comes from SetParam, so SetParam must run before the voice button is
				// handled.
				if (photoData.IsVoiceUnlock)
				{
					StartCoroutine(PlayVoice());
				}
				else
				{
					// 解放条件をわかりやすく表示するためのポップアップを出現させる
					Singleton<Evac_PopupWindowManager>.Instance.SetOpenSeType(Evac_PopupWindowManager.SE_TYPE.NORMAL);
					GameMenuPhotoPopupWindowReleaseInfo popup = Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab(popupVoiceReleaseInfo, null, null) as GameMenuPhotoPopupWindowReleaseInfo;
					popup.title.text	= "ボイス開放条件";
					// The remaining count is VoiceUnlockLv minus PhotoLv; for example, unlock
					// level 5 and photo level 3 show 2.
					popup.message.text	= "このフォトをLEVEL" + photoData.VoiceUnlockLv + "にする\n\nあと[00E0FF]" + (photoData.VoiceUnlockLv - photoData.PhotoLv) + "[FFFFFF]枚で達成";
				}
				break;
			}
		}

		//=============================================================================
		/*!
		 * @brief フォト画像を拡大する
		 * @param[in] zoom	true: 拡大	false: 戻す
		 * @retval none
		*/
		//=============================================================================
		private void ZoomImage(bool zoom)
		{
			// Zoom is ignored until LoadPhotoImage has assigned a texture, so taps during loading
			// do nothing.
			if (photoImage.mainTexture == null)
			{
				return;
			}
			
			//効果音を鳴らす
			Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[0]);

			int i;
			int l = imageTweens.Length;

			//拡大表示させる
			if (zoom)
			{
				for (i = 0; i < l; i ++)
				{
					imageTweens[i].Play(FTWEENSTYLE.FORWARD);
				}
			}
			//拡大した画像を閉じる
			else
			{
				for (i = 0; i < l; i ++)
				{
					imageTweens[i].Play(FTWEENSTYLE.REVERSE);
				}
			}
		}
		
		//=============================================================================
		/*!
		 * @brief フォト画像をロードしてフォトウィンドウに表示する
		 * @param[in] none
		 * @retval none
		*/
		//=============================================================================
		private IEnumerator LoadPhotoImage()
		{
			//ロードしたテクスチャー
			Texture2D image	= null;
			long photoId	= photoData.PhotoId;
			// The ID is zero-padded to ten digits; for example, ID 123 gives "photo/0000000123"
			// and "photo_0000000123".
			string dir		= string.Format ("photo/{0:D10}", photoId);
			string fileName	= string.Format ("photo_{0:D10}", photoId);
			string imageName= string.Format ("Photo_I_{0:D10}", photoId);
			string voiceName= string.Format ("Photo_V_{0:D10}", photoId);

			//ロードに失敗した場合は、再度ロード処理を行う
			while (image == null)
			{
				//アセットバージョン取得
				int ver = Singleton<AssetBundleDataManager>.Instance.GetAssetBundleVersion (dir, fileName);

				//ロードしたリソース解放
				if (assetManager != null) assetManager.UnloadAssetBudle (true);

				//アセットバンドルロード開始
				Task task = new Task(assetManager.Start(), true);
				// Waits until the download finishes; success is judged only by an empty
				// ErrorMessage afterwards.
				yield return StartCoroutine (assetManager.Download (task, dir, fileName, ver));

				//アセットバンドルロード後の処理
				if (string.IsNullOrEmpty (assetManager.ErrorMessage)) {
					//フォト画像をロードする
					image = assetManager.LoadTexture2D (imageName);

					//ボイスアイコンが有効な場合にボイスをロードする
					if (voiceIcon.enabled)
					{
						// The voice is loaded from the same bundle only when voiceIcon is enabled;
						// otherwise voiceClip keeps its previous value.
						voiceClip = assetManager.LoadAudioClip (voiceName);
					}
				}

				//フォト画像ロード中のインジケーターを非表示にする
				Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("FirstLoadPhotoImage", false);
				// Both indicators are hidden after every attempt, whether it failed or succeeded.
				Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("LoadPhotoImage", false, 0.4f);

				//画像のロードに失敗した場合は、ポップウィンドウを表示してリトライ待ち状態にする
				if (image == null)
				{
					Singleton<Evac_PopupWindowManager>.Instance.SetOpenSeType(Evac_PopupWindowManager.SE_TYPE.NORMAL);
					// The popup's close callback is RetryCallback, which is the only thing that
					// ends the wait below.
					Evac_PopupWindowGeneral popup = Singleton<Evac_PopupWindowCommunicationManager>.Instance.Open (1, null, new Evac_PopupWindowManager.CloseCallback(RetryCallback)) as Evac_PopupWindowGeneral;
					popup.SetTitleLabel ("Warning", string.Empty);
					popup.SetMessageLabel ("5800 : " + Singleton<MessageDataManager>.Instance.GetErrorMessage(5800));
					popup.SetButtonLabel (0, "リトライ");
					waitRetry = true;

					// Yields one frame at a time until the retry button closes the popup; after
					// that the whole download attempt repeats.
					while (waitRetry)
					{
						yield return null;
					}

					//インジケーター処理をもう1回行う
					Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("LoadPhotoImage", true, 0.4f);
				}
			}


			//ロードした画像を画面に描画する
			photoImage.mainTexture = image;
			//テクスチャーの設定を行う
			photoImage.mainTexture.wrapMode = TextureWrapMode.Clamp;
			photoImage.mainTexture.filterMode = FilterMode.Bilinear;
			// Both textures get the same fixed height, so the normal view and the zoom view size
			// the image alike.
			photoImage.height = 853;
						
			//拡大表示用テクスチャーを描画する
			photoFocus.mainTexture = image;
			//テクスチャーの設定を行う
			photoFocus.mainTexture.wrapMode = TextureWrapMode.Clamp;
			photoFocus.mainTexture.filterMode = FilterMode.Bilinear;
			photoFocus.height = 853;

			//フォト画像をフェードで表示する
			photoInTween.Play();

			//ボイスをサウンドマネージャーに登録する
			if (voiceClip != null)
			{
				// Registered under this.name so that PlayVoice and OnDestroy can find the clip by
				// that name.
				Evac_SoundData sd = Singleton<SoundManager>.Instance.loader.SetAudioClip (voiceClip, this.name, Evac_SoundDefine.SOUND_TYPE.VOICE, Evac_SoundDefine.CHANNEL.BGM_MAIN, false, 1.0f);
				// Turns on ducking for the two BGM channels, so the music drops while the voice
				// plays.
				sd.SetDucking(true, Evac_SoundDefine.Bgm.duckingVolumeDefault, new Evac_SoundDefine.CHANNEL[] {Evac_SoundDefine.CHANNEL.BGM_MAIN, Evac_SoundDefine.CHANNEL.BGM_INTRO_LOOP});
			}

			yield break;
		}

		/// <summary>
		/// Close callback of the retry popup; it only clears waitRetry, and the waiting coroutine
		/// then retries.
		/// </summary>
		private void RetryCallback(Evac_PopupWindow wnidow)
		{
			waitRetry = false;
		}

		//=============================================================================
		/*!
		 * @brief ボタンを押してボイスを再生する
		 * @param[in] none
		 * @retval none
		*/
		//=============================================================================
		private IEnumerator PlayVoice()
		{
			//フォトにボイスが登録されていなければ終了
			if (voiceClip == null)
			{
				yield break;
			}

			Singleton<SoundManager>.Instance.PlayVOICE(this.name);

			// The loop runs for as long as the sound manager reports a voice playing on this
			// channel; each pass measures one frame.
			while (Singleton<SoundManager>.Instance.IsPlayingVOICE(Evac_SoundDefine.CHANNEL.BGM_INTRO_LOOP))
			{
				//ボイスの音量分を取得する
				AudioListener.GetOutputData(sampling, 1);
				// GetOutputData fills sampling with the listener's mixed output for channel index
				// 1. The level is the mean absolute sample times VOLUME_POWER; a mean of 0.02
				// gives 0.4.
				float volume = 0.0f;
				
				for (int i = 0; i < SAMPLING_LEVEL; i ++)
				{
					volume += Mathf.Abs(sampling[i]);
				}
				
				//ボイス音声サンプリングの平均値を算出する
				volume /= SAMPLING_LEVEL;
				
				//音量がごく小さいのでボリュームに掛けて調整する
				volume *= VOLUME_POWER;
				
				//一瞬音量が大きくなると、FadeVolumeが追い付かず数秒だけゲージが伸び続けるので、ボリュームが大きくなった時点でゲージを伸ばして0Secから減少開始させる
				if (fadeVolume < volume)
				{
					// A louder reading jumps the gauge up at once and restarts the decay from that
					// new peak.
					fadeVolumeMax = volume;
					fadeTime = 0.0f;
					fadeVolume = fadeVolumeMax;
				}
				else
				{
					// Otherwise the level decays linearly to zero over FADE_TIME_MAX; with a peak
					// of 0.4, after 0.1 s the level is 0.2, and after 0.2 s or more it is 0.
					fadeTime = Mathf.Clamp(fadeTime + Time.deltaTime, 0.0f, FADE_TIME_MAX);
					fadeVolume = Mathf.Lerp(fadeVolumeMax, 0.0f, fadeTime / FADE_TIME_MAX);
				}
				
				// The level sets how many segments are lit; for example, 0.4 with 10 segments
				// lights 4, and a level of 1 or more lights them all.
				int count = Mathf.FloorToInt(fadeVolume * gaugeLength);
				
				//ボイスフェード表示設定
				for (int i = 0; i < gaugeLength; i ++)
				{
					voiceGauge[i].alpha = i < count ? 1.0f : 0.0f;
				}
				
				yield return null;
			}
			
			//ボイス再生が終了したら非表示にする
			for (int i = 0; i < gaugeLength; i ++)
			{
				// Once playback ends, the gauge is hidden again, whatever level it last showed.
				voiceGauge[i].alpha = 0.0f;
			}

			yield break;
		}

	}
}
