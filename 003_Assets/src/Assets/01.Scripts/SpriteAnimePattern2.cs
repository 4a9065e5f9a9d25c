/*
 * Cycles a UISprite through the names in animePaternList, one swap per interval of rendered
 * frames, after an optional start delay, in real or scaled time. Start adds the random extras to
 * the delay and duration, and Update drives the interval countdown, frame advance and end-of-play
 * handling.
 */
using UnityEngine;

/// <summary>
/// スプライト用パラパラアニメーション
/// </summary>
public class SpriteAnimePatern2 : MonoBehaviour
{
	public bool autoPlay = true;			// 自動の開始

	public bool playEndedDestroy;			// 再生終了時にオブジェクトを破棄するか

	public bool plauEndedDisable;			// 再生終了時コンポーネントを無効化するか

	public bool  ignoreTimeScale;			// タイムスケールを無視

	public bool  randomPatern;				// ランダムにパターンを選択する

	public float startDelay;				// 開始遅延時間

	public float randStartDelay;			// 最大ランダム追加開始遅延時間

	public float duration;					// 再生時間

	public float randDuration;				// 最大ランダム追加再生時間

	public int   intervalFrame;				// インターバルフレーム（数字が大きいほど遅い）

	public int   randInterval;				// 最大ランダム追加インターバルフレーム（数字が大きいほど遅い）

	public Vector3 offsetScale = Vector3.one;

	public string[] animePaternList;		// アニメーションパターンリスト

	public bool enableLoop = true;		// ループを有効化

	private bool  playing;					// 再生中か

	private float delayTime;				// 遅延時間

	private float beforeTime;				// タイムスケールが0の時に使用

	private float durationTime;				// 時間計測用

	private int intervalTime;				// インターバル時間計測用

	private int   animeFrame;				// 現在のアニメーションフレーム

	private UISprite sprite;		// 対象のスプライト
	
	
	/// <summary>
	/// 開始地点に生成
	/// </summary>
	private void Start()
	{
		// 追加開始遅延時間を設定
		startDelay += (Random.value * randStartDelay);

		// 追加時間を設定
		duration += (Random.value * randDuration);

		// スプライトコンポーネントを取得
		sprite = gameObject.GetComponent<UISprite>();

		// The interval counts Update calls, not seconds, so playback speed follows the frame rate.
		intervalTime = intervalFrame;

		beforeTime = Time.realtimeSinceStartup;

		if( autoPlay )
			playing = true;
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		if ( playing == true ) {

			// タイムスケールを無視する設定の場合
			if (ignoreTimeScale) {
				delayTime += Time.realtimeSinceStartup - beforeTime;
			} else {
				delayTime += Time.deltaTime;
			}

			// 開始遅延時間を超えたら描画スタート
			if (startDelay <= delayTime) {

				// タイムスケールを無視する設定じゃない場合はタイムスケールが0だとアニメーションしない
				if ((!ignoreTimeScale && Time.timeScale != 0) || ignoreTimeScale) {

					// インターバル時間を減らしていく
					intervalTime--;
					// Example: intervalFrame 3 and randInterval 2 reset the countdown to 3 or 4
					// frames, since Random.Range's integer maximum is exclusive.
					if (intervalTime <= 0) {
						// インターバル時間はリセット
						intervalTime = intervalFrame + Random.Range(0, randInterval);

						// スプライトを入れ替える
						if (sprite != null) {
							sprite.spriteName = animePaternList[animeFrame];
							sprite.MakePixelPerfect();
							// The scale is multiplied by offsetScale on every swap, right after
							// MakePixelPerfect resets the sprite's size.
							transform.localScale = new Vector3(transform.localScale.x * offsetScale.x, transform.localScale.y * offsetScale.y, transform.localScale.z * offsetScale.z);
							animeFrame++;

							// ランダムパターン選択ならランダムにフレーム増やす
							if (randomPatern == true) {
								// A random jump of 0 to Length−1 can pass the end; with 4
								// patterns, frame 3 plus 1 plus 2 gives 6, which the check below
								// wraps to 0 and does not take modulo.
								animeFrame += Random.Range(0, animePaternList.Length);
							}

							if (animeFrame >= animePaternList.Length) {
								if (enableLoop) {
									animeFrame = 0;
								} else {
									// ループを無効化している場合
									animeFrame = animePaternList.Length - 1;
								}
							}
						}
					}

					// 再生時間の計測
					durationTime += ignoreTimeScale ? Time.realtimeSinceStartup - beforeTime : Time.deltaTime;
					// Duration counts only after the start delay and while animating; with neither
					// end flag set, animation keeps running past it.
					if (duration <= durationTime) {

						if (playEndedDestroy) {
							// 再生終了したので自分自身を削除
							Destroy(this.gameObject);
						} else if (plauEndedDisable) {
							// コンポーネントを無効化
							this.enabled = false;
						}
					}
				}
			}
		}

		// Recorded every frame, even when not playing, so the real-time delta never spans more
		// than one frame.
		beforeTime = Time.realtimeSinceStartup;
	}
}
