/*
 * Spawns copies of spritePrefabs as siblings of this object at timed intervals. Start randomises
 * the delay and duration. Update waits out the delay, then on each expired interval creates num
 * batches of every non-null prefab around this object's position. It stops after the elapsed
 * duration, or with enableLoopNum after loopNum spawn rounds, and then destroys the object or
 * disables the component.
 */
using UnityEngine;

/// <summary>
/// スプライト用オブジェクトを複数表示する
/// </summary>
public class SpriteChildSet : MonoBehaviour
{
	public bool autoPlay = true; // 自動の開始

	public bool playEndedDestroy; // 再生終了時にオブジェクトを破棄するか

	public int num = 1; // 生成する数

	public float startDelay; // 開始遅延時間

	public float randStartDelay; // 最大ランダム追加開始遅延時間

	public float duration; // 再生時間

	public float randDuration; // 最大ランダム追加再生時間

	public float interval; // インターバル時間（数字が大きいほど遅い）

	public float randInterval; // 最大ランダム追加インターバル時間（数字が大きいほど遅い）

	public Vector3 offset = Vector3.zero; // 出現位置オフセット

	public Vector3 randomOffset = Vector3.zero; // 出現位置ランダムオフセット

	public GameObject[] spritePrefabs; // 子供のスプライトプレハブ

	public bool enableLoopNum; // 最大数値生成を表示するか

	public int loopNum = 1; // 生成する数
	private int loopNumCounter;

	private Transform parentTransform; // 親座標

	private bool playing; // 再生中か

	private float delayTime; // 遅延時間

	private float durationTime; // 時間計測用

	private float intervalTime; // インターバル時間計測用

	/// <summary>
	/// 開始地点に生成
	/// </summary>
	private void Start()
	{
		// 追加開始遅延時間を設定
		startDelay += (Random.value * randStartDelay);

		// 追加時間を設定
		duration += (Random.value * randDuration);

		if (autoPlay) {
			playing = true;
		}

		// loopNumCounter is still 0 here, so this stops at once only when loopNum is 0 or less.
		if (enableLoopNum && loopNum <= loopNumCounter) {
			if (playEndedDestroy) {
				// 再生終了したので自分自身を削除
				Destroy(this.gameObject);
			} else {
				// コンポーネントを無効化
				this.enabled = false;
			}
		}

	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		if (playing == true) {
			delayTime += Time.deltaTime;

			// 開始遅延時間を超えたら描画スタート
			if (startDelay <= delayTime) {

				// インターバル時間を減らしていく
				intervalTime -= Time.deltaTime;
				// intervalTime starts at 0, so the first round spawns on the first update after
				// the delay.
				if (intervalTime <= 0f) {

					// インターバル時間はリセット
					intervalTime = interval + (Random.value * randInterval);

					// スプライトを複製して生成する
					for (int i = 0; i < num; i++) {

						// 出力位置
						Vector3 generateOffset = new Vector3(Random.value * randomOffset.x * 2 - randomOffset.x, Random.value * randomOffset.y * 2 - randomOffset.y, Random.value * randomOffset.z * 2 - randomOffset.z);

						// Each batch draws one random offset per axis in [-randomOffset,
						// +randomOffset], shared by all prefabs of that batch; for example,
						// randomOffset.x of 5 gives -5 to 5.
						foreach (GameObject prefab in spritePrefabs) {
							if( prefab != null ) {
								// Prefab取得
								GameObject newSprite = Instantiate(prefab) as GameObject;
								
								// Prefabが取得できたら
								if (newSprite != null) {
									// 親子にセット
									newSprite.transform.parent = this.transform.parent;
									
									// スプライト生成
									newSprite.transform.localPosition = this.gameObject.transform.localPosition + offset + generateOffset;
									

									// A prefab without a UISprite is still placed; only sprites
									// get resized.
									UISprite sprite = newSprite.GetComponent<UISprite>();
									if( sprite != null ) {
										sprite.MakePixelPerfect();
									}
								}
							}
						}
					}

					// A round counts once however many objects it made, so loopNum limits rounds,
					// not objects: num 2 with 3 prefabs makes 6 per round.
					loopNumCounter++;
				}

				// ループ生成しない場合
				if (!enableLoopNum)
				{
					// 再生時間の計測
					durationTime += Time.deltaTime;
					if (duration <= durationTime)
					{

						if (playEndedDestroy)
						{
							// 再生終了したので自分自身を削除
							Destroy(this.gameObject);
						}
						else
						{
							// コンポーネントを無効化
							this.enabled = false;
						}
					}
				}
				// ループ生成する場合
				else
				{
					if (loopNum <= loopNumCounter)
					{

						if (playEndedDestroy)
						{
							// 再生終了したので自分自身を削除
							Destroy(this.gameObject);
						}
						else
						{
							// コンポーネントを無効化
							this.enabled = false;
						}
					}
				}
			}
		}
	}
}
