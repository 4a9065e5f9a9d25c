/*
 * Plays a full-screen photo-acquisition sequence. It downloads a photo texture and an optional
 * voice clip from an asset bundle, then runs a state machine in Update that chains UI tweens,
 * particles, sound and a tap-to-close prompt. LoadAsset starts LoadAssetCoroutine on the caller;
 * that coroutine fills image and voice and then clears the loading flag. Play() refuses to start
 * until loading is false and an image exists. The Play overload stops and resets most effects,
 * wires the particle callbacks, writes the level digits and sets seq to BG_IN. From then on Update
 * advances whenever the tween it waits on stops, and END releases the assets and returns seq to
 * NONE.
 */
using UnityEngine;
using UnityEngine.UI;
using CynoLor;

public class GameMenuCommonPhotoGet : FBehaviour {
	#region プロパティ
	/// <summary>
	/// True from the moment Play sets seq to BG_IN until END finishes its cleanup and sets seq back
	/// to NONE.
	/// </summary>
	public bool isPlaying {get{return this.seq != SEQ.NONE;}}
	/// <summary>
	/// Set by LoadAsset and cleared only at the end of LoadAssetCoroutine, after a texture has been
	/// obtained.
	/// </summary>
	public bool isLoading {get{return this.loading;}}
	#endregion

	#region 定義
	/// <summary>
	/// Steps of the Update state machine, in the order they normally run. LEVELUP_FILL and
	/// LEVELUP_OUT are entered only when a level-up was requested; otherwise PHOTOGET_GLOW goes
	/// straight to TOUCH_FILL.
	/// </summary>
	private enum SEQ {
		NONE,

		BG_IN,		// 背景フェードイン
		OUTFRAME_IN,// 枠外リップル
		PHOTO_IN,	// 枠リップル→フラッシュ
		PHOTO_WIPE_RL,
		PHOTO_WIPE_LR,
		PHOTO_WHITEOUT,
		PHOTO_WHITEIN,

		PHOTOGET_FILL,
		PHOTOGET_GLOW,

		LEVELUP_FILL,

		LEVELUP_OUT,

		TOUCH_FILL,

		COMPLETE_WAIT,
		INPUT_WAIT,

		PHOTO_OUT,	// 写真消去
		BG_OUT,		// 背景フェードアウト
		END,		// 終了
	}
	#endregion

	#region 定数
	/// <summary>
	/// Number of digit images per level: Play splits each level into hundreds, tens and ones, so 57
	/// gives 0, 5, 7.
	/// </summary>
	private const int LEVEL_MAX_DIGITS = 3;
	#endregion

	#region 定数　ライン回転
	/// <summary>
	/// Each line's random rotation is this base plus 0..LINE_ROT_ANGLE degrees, so 80..180 degrees,
	/// in a random direction.
	/// </summary>
	private const float LINE_ROT_ANGLE_BASE = 80.0f;
	private const float LINE_ROT_ANGLE = 100.0f;
	/// <summary>
	/// The pause after each line rotation is 0.06 plus up to 0.1 seconds. LINE_ROT_ENDDELAY is also
	/// added to the tile tween length in the wipe steps.
	/// </summary>
	private const float LINE_ROT_ENDDELAY_BASE = 0.06f;
	private const float LINE_ROT_ENDDELAY = 0.1f;
	#endregion

	#region フィールド
	[SerializeField]
	private Canvas canvas = null;
	[SerializeField]
	private Material grayScaleMaterial = null;
	[SerializeField]
	private Mask photoMask = null;
	[SerializeField]
	private Image photoImage = null;
	[SerializeField]
	private Image anyImage = null;

	[SerializeField]
	[Header("Tween")]
	private FTween bgColorTween = null;				// 背景色
	[SerializeField]
	private FTween frameUpDownFillTweens = null;	// 外側枠の上下
	[SerializeField]
	private FTween frameSideFillTweens = null;		// 外側枠の左右
	[SerializeField]
	private FTween photoColorTween = null;			// 写真の色
	[SerializeField]
	private FTween circleColorTween = null;			// 回転リング色
	[SerializeField]
	private FTween lineColorTween = null;			// ライン色
	[SerializeField]
	private FTween tileColorTween = null;			// タイル色
	[SerializeField]
	private FTween lightHPositionTween = null;		// 水平ライト位置
	[SerializeField]
	private FTween lightVPositionTween = null;		// 垂直ライト位置
	[SerializeField]
	private FTween photoGlowColorTween = null;		// 写真の発光
	[SerializeField]
	private FTween photoGetFillTween = null;		// 写真取得の文字表示
	[SerializeField]
	private FTween photoGetGlowColorTween = null;	// 写真取得の文字発光
	[SerializeField]
	private FTween touchFillTween = null;			// タッチして下さいの文字表示
	[SerializeField]
	private FTween touchColorTween = null;			// タッチして下さいの文字発光
	[SerializeField]
	private FTween photoGetOutScaleTween = null;	// 写真取得の文字縮小
	[SerializeField]
	private FTween photoGetOutColorTween = null;	// 写真取得の文字退場
	[SerializeField]
	private FTween touchOutScaleTween = null;		// タッチして下さいの文字縮小
	[SerializeField]
	private FTween touchOutColorTween = null;		// タッチして下さいの文字退場
	[SerializeField]
	private FTweenRotation[] lineRotateTweens = null;	// ライン回転
	[SerializeField]
	private FTweenUIFill[] levelupFillTween = null;		// LEVELUPの文字表示
	[SerializeField]
	private FTween[] levelupOutPositionTween = null;	// LEVELUPの文字退場位置
	[SerializeField]
	private FTween[] levelupOutColorTween = null;		// LEVELUPの文字退場発色
	[SerializeField]
	private FTweenUIFill[] levelNumFillTween = null;		// Lv.000→Lv.000の文字表示
	[SerializeField]
	private FTween[] levelNumOutPositionTween = null;	// Lv.000→Lv.000の文字退場位置
	[SerializeField]
	private FTween[] levelNumOutColorTween = null;		// Lv.000→Lv.000の文字退場発色

	[SerializeField]
	[Header("Particle")]
	private FTween photoGetParticleTween = null;	// 写真取得のパーティクル
	[SerializeField]
	private ParticleSystem photoGetParticle = null;
	[SerializeField]
	private FTween levelupInParticleTween = null;	// LEVELUPのパーティクル
	[SerializeField]
	private ParticleSystem levelupInParticle = null;
	[SerializeField]
	private FTween levelupOutParticleTween = null;
	[SerializeField]
	private ParticleSystem levelupOutParticle = null;
	[SerializeField]
	private FTween levelNumInParticleTween = null;	// Lv.000→Lv.000の文字退場パーティクル
	[SerializeField]
	private ParticleSystem levelNumInParticle = null;
	[SerializeField]
	private FTween levelNumOutParticleTween = null;
	[SerializeField]
	private ParticleSystem levelNumOutParticle = null;

	[SerializeField]
	[Header("LevelNumber")]
	private Sprite[] numberSprite = null;			// 数字のスプライト
	[SerializeField]
	private Image[] beforeLevelImage = null;		// 進化前の写真レベル
	[SerializeField]
	private Image[] afterLevelImage = null;			// 進化後の写真レベル

	/// <summary>
	/// Current state: only Play moves it off NONE, and only END moves it back.
	/// </summary>
	private SEQ seq = SEQ.NONE;
	private bool levelUp = false;
	private bool isRare = false;
	/// <summary>
	/// Levels stored by LoadAsset and passed on by the parameterless Play. The other Play overload
	/// writes the digits from its own arguments and does not update these fields.
	/// </summary>
	private int beforeLv = 0;
	private int afterLv = 0;

	/// <summary>
	/// Texture and voice produced by LoadAssetCoroutine. A non-null image is the exit condition of
	/// that coroutine's outer loop, and END releases and clears both fields.
	/// </summary>
	private Texture2D image = null;
	private AudioClip voice = null;
	private bool loading = false;
	/// <summary>
	/// Holds LoadAssetCoroutine in its retry wait until RetryCallback clears it.
	/// </summary>
	private bool waitRetry = false;
	/// <summary>
	/// Seven letters, so levelupFillTween, levelupOutPositionTween and levelupOutColorTween are
	/// indexed 0..6 and each needs at least that many entries. The level string likewise sizes the
	/// level-number arrays.
	/// </summary>
	private readonly int LEVELUP_LENGTH = "LEVELUP".Length;
	private readonly int LEVELNUM_LENGTH =  "Lv.000→Lv.000".Length;				// 13
	/// <summary>
	/// One bundle manager per component. Each download attempt, and END, unload whatever bundle it
	/// currently holds.
	/// </summary>
	AssetBundleManagerCS.AssetBundleManager assetManager = new AssetBundleManagerCS.AssetBundleManager();
	#endregion

	#region メソッド Monoビヘイビア継承
	//*************************************************
	//
	//*************************************************
	void OnDestroy()
	{
		// Releases the texture shown by anyImage when this component is destroyed.
		Resources.UnloadAsset(anyImage.mainTexture);
	}
	//*************************************************
	//
	//*************************************************
	void Update()
	{
		// Each case first checks the tween it depends on and breaks while that tween is still
		// playing. Once it has stopped, the case starts the next effects and advances seq, so at
		// most one step is taken per frame.
		switch (this.seq) {
		case SEQ.NONE:
			break;
		case SEQ.BG_IN:
			this.bgColorTween.Play(FTWEENSTYLE.FORWARD);
			this.seq = SEQ.OUTFRAME_IN;
			break;
		case SEQ.OUTFRAME_IN:
			// The frame and light effects are switched on only after the background fade-in
			// finishes.
			if(this.bgColorTween.isPlaying) break;
			this.photoMask.enabled = true;
			this.tileColorTween.goActive = true;
			this.lightHPositionTween.goActive = true;
			this.lightVPositionTween.goActive = true;
			this.frameUpDownFillTweens.goActive = true;
			this.frameSideFillTweens.goActive = true;
			this.frameUpDownFillTweens.Play();
			this.frameSideFillTweens.Play();
			this.seq = SEQ.PHOTO_IN;
			break;
		case SEQ.PHOTO_IN:
			// Only the side frame tween is polled here before the light sweep starts.
			if(this.frameSideFillTweens.isPlaying) break;
			// The tile tween ping-pongs over one light pass plus LINE_ROT_ENDDELAY. The lights get
			// a 0.3 second end delay for the two wipe passes, and the circle, line and photo
			// colour tweens run over half a light pass.
			this.tileColorTween.Play(FTWEENSTYLE.PINGPONG, this.lightHPositionTween.duration + LINE_ROT_ENDDELAY);
			this.lightHPositionTween.endDelay = 0.3f;
			this.lightVPositionTween.endDelay = 0.3f;
			this.lightHPositionTween.localRotation = Quaternion.identity;
			this.lightVPositionTween.localRotation = Quaternion.identity;
			this.lightHPositionTween.Play(FTWEENSTYLE.FORWARD);
			this.lightVPositionTween.Play(FTWEENSTYLE.FORWARD);
			this.circleColorTween.Play(FTWEENSTYLE.FORWARD, this.lightHPositionTween.duration * 0.5f);
			this.lineColorTween.Play(FTWEENSTYLE.FORWARD, this.lightHPositionTween.duration * 0.5f);
			this.photoColorTween.Play(this.lightHPositionTween.duration * 0.5f);
			this.seq = SEQ.PHOTO_WIPE_RL;
			break;
		case SEQ.PHOTO_WIPE_RL:
			if(this.lightHPositionTween.isPlaying) break;
			this.tileColorTween.Play(this.lightHPositionTween.duration + LINE_ROT_ENDDELAY);
			// Rotating the horizontal light 180 degrees about Y and the vertical one about X
			// mirrors them. Playing them in reverse then sends them back across the photo the
			// other way.
			this.lightHPositionTween.localRotation = Quaternion.Euler(0, 180, 0);
			this.lightVPositionTween.localRotation = Quaternion.Euler(180, 0, 0);
			this.lightHPositionTween.Play(FTWEENSTYLE.REVERSE);
			this.lightVPositionTween.Play(FTWEENSTYLE.REVERSE);
			this.seq = SEQ.PHOTO_WIPE_LR;
			break;
		case SEQ.PHOTO_WIPE_LR:
			if(this.lightHPositionTween.isPlaying) break;
			this.tileColorTween.Play(this.lightHPositionTween.duration + LINE_ROT_ENDDELAY);
			// On the last pass, end delays and rotations are reset so the lights run forward
			// without pause. Meanwhile the ring and lines fade out over the pass plus 0.3 seconds.
			this.lightHPositionTween.endDelay = 0.0f;
			this.lightVPositionTween.endDelay = 0.0f;
			this.lightHPositionTween.localRotation = Quaternion.identity;
			this.lightVPositionTween.localRotation = Quaternion.identity;
			this.lightHPositionTween.Play(FTWEENSTYLE.FORWARD);
			this.lightVPositionTween.Play(FTWEENSTYLE.FORWARD);
			this.circleColorTween.Play(FTWEENSTYLE.REVERSE, this.lightHPositionTween.duration + 0.3f);
			this.lineColorTween.Play(FTWEENSTYLE.REVERSE, this.lightHPositionTween.duration + 0.3f);
			this.seq = SEQ.PHOTO_WHITEOUT;
			break;
		case SEQ.PHOTO_WHITEOUT:
			if(this.lightHPositionTween.isPlaying) break;
			// Stopping the rotations ends the PlayLine chain, which otherwise restarts each line
			// from its own onFinished.
			foreach(FTweenRotation rot in this.lineRotateTweens) {
				rot.Stop();
			}
			this.photoGlowColorTween.Play(FTWEENSTYLE.FORWARD);
			// BGM entry 3 is used for rare photos and entry 2 otherwise.
			Singleton<SoundManager>.Instance.PlayBGM(Evac_SoundDefine.Bgm.fileName[this.isRare ? 3 : 2]);
			this.seq = SEQ.PHOTO_WHITEIN;
			break;
		case SEQ.PHOTO_WHITEIN:
			if(this.photoGlowColorTween.isPlaying) break;
			// Once the photo glows fully, the sweep effects are switched off. The photo sprite is
			// then rebuilt from the same texture, destroying the old Sprite object but not its
			// texture.
			this.tileColorTween.goActive = false;
			this.lightHPositionTween.goActive = false;
			this.lightVPositionTween.goActive = false;
			this.frameUpDownFillTweens.goActive = false;
			this.frameSideFillTweens.goActive = false;
			if(this.photoImage.sprite != null) {
				Texture2D texture = this.photoImage.sprite.texture;
				GameObject.Destroy(this.photoImage.sprite);
				this.photoImage.sprite = Sprite.Create(texture, new Rect(0, 0, 576, 1024), new Vector2(0.5f, 0.5f), 1, 1, SpriteMeshType.FullRect); // 通常のぼかし
			}
			// Setting _Mediump to 0 reverses the value 1 written by Play, and the glow tween then
			// plays back to reveal the photo.
			this.grayScaleMaterial.SetFloat("_Mediump", 0);
			this.photoImage.color = Color.white;
			this.photoGlowColorTween.Play(FTWEENSTYLE.REVERSE);
			this.seq = SEQ.PHOTOGET_FILL;
			break;
		case SEQ.PHOTOGET_FILL:
			if(this.photoGlowColorTween.isPlaying) break;
			// The particle tween lasts exactly as long as the text fill, so PHOTOGET_GLOW waits
			// for both.
			this.photoGetFillTween.startDelay = 0.05f;
			this.photoGetFillTween.Play();
			this.photoGetParticleTween.Play(this.photoGetFillTween.duration);
			this.seq = SEQ.PHOTOGET_GLOW;
			break;
		case SEQ.PHOTOGET_GLOW:
			if(this.photoGetParticleTween.isPlaying) break;
			// The first glow is a single pass with no delays. Any onLooped handler left from a
			// previous run is cleared so it cannot fire here.
			this.photoGetGlowColorTween.loop = false;
			this.photoGetGlowColorTween.startDelay = 0;
			this.photoGetGlowColorTween.endDelay = 0;
			this.photoGetGlowColorTween.onLooped = null;
			this.photoGetGlowColorTween.Play();
			if(this.levelUp) this.seq = SEQ.LEVELUP_FILL;
			else this.seq = SEQ.TOUCH_FILL;
			break;
		
		case SEQ.LEVELUP_FILL:
			// After the single glow ends, it restarts as a loop with 0.8 second pauses at both
			// ends; TOUCH_FILL later relies on that loop.
			if(this.photoGetGlowColorTween.isPlaying) break;
			this.photoGetGlowColorTween.loop = true;
			this.photoGetGlowColorTween.startDelay = 0.8f;
			this.photoGetGlowColorTween.endDelay = 0.8f;
			this.photoGetGlowColorTween.Play();
			this.levelupFillTween[0].Play();
			// Letters after the first are timed from the first letter's speed: delay = d0 * x / w0
			// and duration = d0 * w / w0. With d0 0.2 and w0 40, a letter at x 80 with width 20
			// starts at 0.4 s and fills in 0.1 s, so the reveal moves left to right at one even
			// rate.
			for(int i = 1; i < LEVELUP_LENGTH; ++i) {
				float delay = this.levelupFillTween[0].duration * this.levelupFillTween[i].images[0].transform.localPosition.x / this.levelupFillTween[0].images[0].preferredWidth;
				float duration = this.levelupFillTween[0].duration * this.levelupFillTween[i].images[0].preferredWidth / this.levelupFillTween[0].images[0].preferredWidth;
				this.levelupFillTween[i].startDelay = delay; 
				this.levelupFillTween[i].duration = duration; 
				this.levelupFillTween[i].Play();
			}
			// The particles run until the last letter has finished filling, that is, its start
			// delay plus its duration.
			this.levelupInParticleTween.Play(this.levelupFillTween[LEVELUP_LENGTH-1].duration + this.levelupFillTween[LEVELUP_LENGTH-1].startDelay);
			this.levelNumFillTween[0].Play();
			// Same timing for the level text, with one tween per character of the 13-character
			// string.
			for(int i = 1; i < LEVELNUM_LENGTH; ++i) {
				float delay = this.levelNumFillTween[0].duration * this.levelNumFillTween[i].images[0].transform.localPosition.x / this.levelNumFillTween[0].images[0].preferredWidth;
				float duration = this.levelNumFillTween[0].duration * this.levelNumFillTween[i].images[0].preferredWidth / this.levelNumFillTween[0].images[0].preferredWidth;
				this.levelNumFillTween[i].startDelay = delay;
				this.levelNumFillTween[i].duration = duration; 
				this.levelNumFillTween[i].Play();
			}
			this.levelNumInParticleTween.Play(this.levelNumFillTween[LEVELNUM_LENGTH-1].duration + this.levelNumFillTween[LEVELNUM_LENGTH-1].startDelay);
			this.seq = SEQ.LEVELUP_OUT;
			break;
		
		case SEQ.LEVELUP_OUT:
			// Waits for both entry particle tweens and for the last level character, which
			// finishes filling last.
			if(this.levelupInParticleTween.isPlaying || this.levelNumInParticleTween.isPlaying || this.levelNumFillTween[LEVELNUM_LENGTH-1].isPlaying) break;
			this.levelupOutParticleTween.Play();
			for(int i = 0; i < LEVELUP_LENGTH; ++i) {
				// Exit delays run right to left: out duration * (x of last letter - x of this
				// letter) / (x of last letter + first letter width), plus 0.05. With last x 240,
				// width 40 and duration 0.56, the last letter leaves at 0.05 s and a letter at x 0
				// at 0.53 s.
				float maxWidth = this.levelupFillTween[LEVELUP_LENGTH - 1].images[0].transform.localPosition.x + this.levelupFillTween[0].images[0].preferredWidth;
				float delay = this.levelupOutParticleTween.duration * (this.levelupFillTween[LEVELUP_LENGTH - 1].images[0].transform.localPosition.x - this.levelupFillTween[i].images[0].transform.localPosition.x) / maxWidth;
				delay += 0.05f;
				this.levelupOutPositionTween[i].startDelay = delay;
				this.levelupOutPositionTween[i].Play();
				this.levelupOutColorTween[i].startDelay = delay;
				this.levelupOutColorTween[i].Play();
			}
			this.levelNumOutParticleTween.Play();
			// Same right-to-left exit for the level characters, timed on the level exit particle
			// tween.
			for(int i = 0; i < LEVELNUM_LENGTH; ++i) {
				float maxWidth = this.levelNumFillTween[LEVELNUM_LENGTH - 1].images[0].transform.localPosition.x + this.levelNumFillTween[0].images[0].preferredWidth;
				float delay = this.levelNumOutParticleTween.duration * (this.levelNumFillTween[LEVELNUM_LENGTH - 1].images[0].transform.localPosition.x - this.levelNumFillTween[i].images[0].transform.localPosition.x) / maxWidth;
				delay += 0.05f;
				this.levelNumOutPositionTween[i].startDelay = delay;
				this.levelNumOutPositionTween[i].Play();
				this.levelNumOutColorTween[i].startDelay = delay;
				this.levelNumOutColorTween[i].Play();
			}
			this.seq = SEQ.TOUCH_FILL;
			break;
		
		case SEQ.TOUCH_FILL:
			// On the path without a level-up the glow is still a single pass here, so this waits
			// for it. On the level-up path the glow is already looping and this check passes.
			if(this.photoGetGlowColorTween.loop == false && this.photoGetGlowColorTween.isPlaying) break;
			// Without a level-up, these exit tweens were not started by this run.
			if(this.levelupOutParticleTween.isPlaying || this.levelNumOutParticleTween.isPlaying) break;
			this.levelupOutParticle.Stop();
			// If the glow is idle, it starts as a loop and the prompt colour starts with the same
			// duration, both at once. If the glow is already looping, the prompt starts from the
			// next onLooped call with a one-duration start delay, and that handler removes itself
			// after running once.
			if(!this.photoGetGlowColorTween.isPlaying) {
				this.photoGetGlowColorTween.loop = true;
				this.photoGetGlowColorTween.startDelay = 0.8f;
				this.photoGetGlowColorTween.endDelay = 0.8f;
				this.photoGetGlowColorTween.Play();
				this.touchColorTween.startDelay = 0;
				this.touchColorTween.endDelay = this.photoGetGlowColorTween.duration;
				this.touchColorTween.duration = this.photoGetGlowColorTween.duration;
				this.touchColorTween.Play();
			}
			else {
				this.photoGetGlowColorTween.onLooped = (FTween tween) => {
					this.touchColorTween.startDelay = this.photoGetGlowColorTween.duration;
					this.touchColorTween.endDelay = this.photoGetGlowColorTween.duration;
					this.touchColorTween.duration = this.photoGetGlowColorTween.duration;
					this.touchColorTween.Play();
					this.photoGetGlowColorTween.onLooped = null;
				};
			}
			// The prompt fill is delayed so it ends once one colour duration has passed, e.g.
			// colour 1.0 s and fill 0.3 s give a 0.7 s delay. It reads touchColorTween.duration as
			// it stands here; in the onLooped branch that is the value from before the handler
			// runs.
			this.touchFillTween.startDelay = Mathf.Max(0, this.touchColorTween.duration - this.touchFillTween.duration);
			this.touchFillTween.Play();
			this.seq = SEQ.COMPLETE_WAIT;
			break;

		case SEQ.COMPLETE_WAIT:
			if(this.touchFillTween.isPlaying) break;
			this.seq = SEQ.INPUT_WAIT;
			break;

		case SEQ.INPUT_WAIT:
			// Any key press or any active touch closes the sequence.
			if(!Input.anyKeyDown && Input.touchCount == 0) break;
			Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[0]);
			// The glow loop is deactivated, both text blocks play their exit tweens, and the photo
			// glows again before it is hidden.
			this.photoGetGlowColorTween.goActive = false;
			this.photoGetOutScaleTween.Play();
			this.photoGetOutColorTween.Play();
			this.touchColorTween.Stop();
			this.touchOutScaleTween.Play();
			this.touchOutColorTween.Play();
			this.photoGlowColorTween.Play(FTWEENSTYLE.FORWARD);
			this.seq = SEQ.PHOTO_OUT;
			break;
		case SEQ.PHOTO_OUT:
			if(this.photoGlowColorTween.isPlaying) break;
			// The photo is hidden while fully glowing; the glow then plays back, and the
			// background fades out last.
			this.photoMask.enabled = false;
			this.photoImage.color = Color.clear;
			this.photoGlowColorTween.Play(FTWEENSTYLE.REVERSE);
			this.seq = SEQ.BG_OUT;
			break;
		case SEQ.BG_OUT:
			if(this.photoGlowColorTween.isPlaying) break;
			this.bgColorTween.Play(FTWEENSTYLE.REVERSE);
			this.seq = SEQ.END;
			break;
		case SEQ.END:
			// Cleanup runs once the background has faded. It releases the bundle, the texture and
			// the voice registered under this.name, turns off the PhotoGet colliders and
			// deactivates the component.
			if(!this.bgColorTween.isPlaying) {
				this.assetManager.UnloadAssetBudle(true);
				Resources.UnloadAsset(this.image);
				if(Singleton<SoundManager>.Instance != null){
					Singleton<SoundManager>.Instance.loader.Release(this.name, Evac_SoundDefine.SOUND_TYPE.VOICE);
				}
				this.image = null;
				this.voice = null;
				Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("PhotoGet", false);
				goActive = false;

				// 写真獲得
				if(Application.loadedLevelName == "GameMenu" && Singleton<GameMenuManager>.Instance != null && Singleton<GameMenuManager>.Instance.nowPrimary == MENUPRIMARYPAGE.PHOTO) {
					// The item-get dialog is shown only when the GameMenu scene is loaded and its
					// manager is on the PHOTO page.
					Singleton<GlobalDataManager>.Instance.DialogItemGet();
				}
				this.seq = SEQ.NONE;
			}
			break;
		}

	}
	#endregion

	#region メソッド

	//*************************************************
	//
	//*************************************************
	public void Initialize(Camera mainCamera, int sortingOrder = 10, string sortingLayerName = null)
	{
		// The canvas renders with the given camera and order. Three particle renderers are placed
		// one or two orders above it and move to sortingLayerName only when one is given.
		this.canvas.worldCamera = mainCamera;
		this.canvas.sortingOrder = sortingOrder;
		Renderer renderer = null;
		renderer = this.photoGetParticle.renderer;
		if(!string.IsNullOrEmpty(sortingLayerName)) renderer.sortingLayerName = sortingLayerName;
		renderer.sortingOrder = sortingOrder + 1;
		renderer = this.levelupInParticle.renderer;
		if(!string.IsNullOrEmpty(sortingLayerName)) renderer.sortingLayerName = sortingLayerName;
		renderer.sortingOrder = sortingOrder + 2;
		renderer = this.levelupOutParticle.renderer;
		if(!string.IsNullOrEmpty(sortingLayerName)) renderer.sortingLayerName = sortingLayerName;
		renderer.sortingOrder = sortingOrder + 2;		
	}

	//*************************************************
	//
	//*************************************************
	public void LoadAsset(GetPhotoResult getPhoto, MonoBehaviour caller)
	{
		// A photo is rare when the last decimal digit of its id is above 2: id 1234 ends in 4 and
		// is rare, id 1232 is not.
		this.isRare = (getPhoto.PhotoId % 10) > 2;
		this.levelUp = getPhoto.IsLevelUp;
		this.beforeLv = getPhoto.PrevPhotoLevel;
		this.afterLv = getPhoto.NowPhotoLevel;
		this.loading = true;
		// The indicator is shown here and hidden by LoadAssetCoroutine after its download
		// attempts.
		Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("LoadAsset", true, 0.4f);
		// The coroutine runs on caller rather than on this component and may finish after this
		// method returns. Play() does nothing until it has finished.
		caller.StartCoroutine(this.LoadAssetCoroutine(getPhoto.PhotoId, getPhoto.IsVoiceUnlock, caller));
	}
	//*************************************************
	//
	//*************************************************
	public void Play()
	{
		// Returns without effect until loading is done and a texture exists, so it can be called
		// repeatedly while waiting.
		if(this.loading) return;
		if(this.image == null) return;

		this.Play(this.image, this.voice, this.isRare, this.levelUp, this.beforeLv, this.afterLv);
	}
	//*************************************************
	//
	//*************************************************
	public void Play(Texture2D image, AudioClip voice, bool isRare, bool isLevelUp, int beforeLv, int afterLv)
	{
		// Most effects are stopped and deactivated here, so a repeated call starts again from
		// BG_IN.
		this.goActive = true;

		GameObject.Destroy(this.photoImage.sprite);
		// The grey-scale material gets _Mediump 1 here, and PHOTO_WHITEIN switches it back to 0.
		this.photoImage.sprite = Sprite.Create(image, new Rect(0, 0, 576, 1024), new Vector2(0.5f, 0.5f), 1, 1, SpriteMeshType.FullRect); // 通常のぼかし
		this.grayScaleMaterial.SetFloat("_Mediump", 1);
		this.photoMask.enabled = false;
		this.photoColorTween.Stop();
		this.photoGlowColorTween.Stop();
		this.circleColorTween.Stop();
		this.lineColorTween.Stop();
		this.tileColorTween.goActive = false;
		this.tileColorTween.Stop();
		this.frameUpDownFillTweens.goActive = false;
		this.frameUpDownFillTweens.Stop();
		this.frameSideFillTweens.goActive = false;
		this.frameSideFillTweens.Stop();
		this.lightHPositionTween.goActive = false;
		this.lightHPositionTween.Stop();
		this.lightVPositionTween.goActive = false;
		this.lightVPositionTween.Stop();
		this.photoGetFillTween.Stop();
		this.photoGetGlowColorTween.goActive = true;
		this.photoGetGlowColorTween.Stop();
		this.touchFillTween.Stop();
		this.touchColorTween.goActive = true;
		this.touchColorTween.Stop();
		foreach(FTween tween in this.levelupOutPositionTween) tween.Stop();
		foreach(FTween tween in this.levelupOutColorTween) tween.Stop();
		foreach(FTween tween in this.levelNumOutPositionTween) tween.Stop();
		foreach(FTween tween in this.levelNumOutColorTween) tween.Stop();
		// Each line starts at a random angle and then keeps rotating through PlayLine until
		// PHOTO_WHITEOUT stops it.
		foreach(FTweenRotation rotation in this.lineRotateTweens) {
			rotation.localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0.0f, 360.0f));
			this.PlayLine(rotation);
		}

		// Each particle tween drives its particle system. On start the system is reset with
		// Simulate(0) and played, and on finish it is stopped, so emission follows the tween's
		// timing.
		this.photoGetParticleTween.onStarted = (FTween tween) => {
			photoGetParticle.Simulate(0);
			photoGetParticle.Play();
		};
		this.photoGetParticleTween.onFinished = (FTween tween) => {
			photoGetParticle.Stop();
		};
		
		this.levelupInParticleTween.onStarted = (FTween tween) => {
			levelupInParticle.Simulate(0);
			levelupInParticle.Play();
		};
		this.levelupInParticleTween.onFinished = (FTween tween) => {
			levelupInParticle.Stop();
		};
		this.levelupOutParticleTween.onStarted = (FTween tween) => {
			levelupOutParticle.Simulate(0);
			levelupOutParticle.Play();
		};
		this.levelupOutParticleTween.onFinished = (FTween tween) => {
			levelupOutParticle.Stop();
		};
		this.levelNumInParticleTween.onStarted= (FTween tween) => {
			levelNumInParticle.Simulate(0);
			levelNumInParticle.Play();
		};
		this.levelNumInParticleTween.onFinished = (FTween tween) => {
			levelNumInParticle.Stop();
		};
		this.levelNumOutParticleTween.onStarted = (FTween tween) => {
			levelNumOutParticle.Simulate(0);
			levelNumOutParticle.Play();
		};
		this.levelNumOutParticleTween.onFinished = (FTween tween) => {
			levelNumOutParticle.Stop();
		};
		
		// Digits become sprite indices: 57 gives numberSprite[0], [5] and [7]. SetNativeSize then
		// sizes each image to its sprite.
		this.beforeLevelImage[0].sprite = this.numberSprite[beforeLv / 100];
		this.beforeLevelImage[1].sprite = this.numberSprite[(beforeLv / 10) % 10];
		this.beforeLevelImage[2].sprite = this.numberSprite[beforeLv % 10];
		this.afterLevelImage[0].sprite = this.numberSprite[afterLv / 100];
		this.afterLevelImage[1].sprite = this.numberSprite[(afterLv / 10) % 10];
		this.afterLevelImage[2].sprite = this.numberSprite[afterLv % 10];
		for(int i = 0;i < LEVEL_MAX_DIGITS;i++) {
			this.beforeLevelImage[i].SetNativeSize();
			this.afterLevelImage[i].SetNativeSize();
		}
		
		// Setting BG_IN hands control to Update from the next frame.
		this.seq = SEQ.BG_IN;

		this.levelUp = isLevelUp;
		this.isRare = isRare;

		// While the sequence runs, colliders tagged PhotoGet are enabled; END disables them again.
		Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("PhotoGet", true);
		// A voice clip is registered with the sound loader under this object's name on the main
		// BGM channel, ducking the main and intro-loop BGM channels; END releases it by the same
		// name. Without a clip, the voice field keeps its previous value.
		if(voice != null) {
			this.voice = voice;
			Evac_SoundData bgmData = Singleton<SoundManager>.Instance.loader.SetAudioClip(voice, this.name, Evac_SoundDefine.SOUND_TYPE.VOICE, Evac_SoundDefine.CHANNEL.BGM_MAIN, false, 1.0f);
			bgmData.SetDucking(true, Evac_SoundDefine.Bgm.duckingVolumeDefault, new Evac_SoundDefine.CHANNEL[]{Evac_SoundDefine.CHANNEL.BGM_MAIN, Evac_SoundDefine.CHANNEL.BGM_INTRO_LOOP});
		}
	}
	#endregion

	//*************************************************
	//
	//*************************************************
	private void PlayLine(FTween tween)
	{
		// Registers itself as onFinished, so a line swings by a fresh random amount after each
		// pass. A tween that is not an FTweenRotation is ignored.
		FTweenRotation rotation = tween as FTweenRotation;
		if(rotation == null) return;

		float angle = LINE_ROT_ANGLE_BASE + UnityEngine.Random.Range(0.0f, LINE_ROT_ANGLE);
		// Random.Range with integer bounds gives 0 or 1, so the sign is + or - with equal odds; an
		// angle of 130 becomes 130 or -130 degrees on Z.
		float to = angle * (UnityEngine.Random.Range(0, 2) > 0 ? 1 : -1);
		rotation.to = new Vector3(0, 0, to);
		rotation.endDelay = LINE_ROT_ENDDELAY_BASE + UnityEngine.Random.value * LINE_ROT_ENDDELAY;
		rotation.onFinished = this.PlayLine;
		rotation.Play();
	}

	#region コルーチン
	//*************************************************
	//
	//*************************************************
	private System.Collections.IEnumerator LoadAssetCoroutine(long photoId, bool loadVoice, MonoBehaviour caller)
	{
		// The id is zero-padded to ten digits, so 123 gives photo/0000000123 and
		// Photo_I_0000000123.
		string dir = string.Format("photo/{0:D10}", photoId);
		string fileName = string.Format("photo_{0:D10}", photoId);
		string textureName = string.Format("Photo_I_{0:D10}", photoId);
		string voiceName = string.Format("Photo_V_{0:D10}", photoId);

		// The outer loop repeats until a texture is loaded. The inner loop makes two attempts,
		// with retryCount 1 then 0, before the user is asked to retry.
		while(this.image == null) {

			int retryCount = 1;
			while(retryCount >= 0) {
				int ver = Singleton<AssetBundleDataManager>.Instance.GetAssetBundleVersion(dir, fileName);

				// Any bundle held from an earlier attempt is unloaded before a new download
				// starts.
				if(assetManager != null){
					assetManager.UnloadAssetBudle(true);
				}
				Task task = new Task(assetManager.Start(), true);
				yield return caller.StartCoroutine(this.assetManager.Download(task, dir, fileName, ver));

				// An empty ErrorMessage counts as success: the texture is taken from the bundle,
				// and the voice only when requested. If the texture comes back null, the outer
				// loop still shows the retry popup.
				bool success = string.IsNullOrEmpty(this.assetManager.ErrorMessage);
				if(success) {
					this.image = assetManager.LoadTexture2D(textureName);

					if(loadVoice == true) {
						this.voice = assetManager.LoadAudioClip(voiceName);
					}
					break;
				}
				else {
					this.assetManager.UnloadAssetBudle(true);
				}
				retryCount--;
			}
			Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("LoadAsset", false, 0.4f);

			// Once both attempts fail, a popup with one retry button appears and the coroutine
			// idles each frame until RetryCallback clears waitRetry. It then shows the indicator
			// and tries again.
			if(this.image == null) {
				Singleton<Evac_PopupWindowManager>.Instance.SetOpenSeType(Evac_PopupWindowManager.SE_TYPE.NORMAL);
				var popup = Singleton<Evac_PopupWindowCommunicationManager>.Instance.Open(1, null, this.RetryCallback) as Evac_PopupWindowGeneral;
				popup.SetTitleLabel("Warning", string.Empty);
				popup.SetMessageLabel("5800 : " + Singleton<MessageDataManager>.Instance.GetErrorMessage(5800));
				popup.SetButtonLabel(0, "リトライ");
				this.waitRetry = true;
				while(this.waitRetry == true) yield return null;
				Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("LoadAsset", true, 0.4f);
			}
		}
		// Reached only with a non-null image, which lets Play() proceed.
		this.loading = false;
	}
	//*************************************************
	//
	//*************************************************
	private void RetryCallback(Evac_PopupWindow wnidow)
	{
		// Popup callback that releases the wait in LoadAssetCoroutine.
		this.waitRetry = false;
	}
	#endregion
}
