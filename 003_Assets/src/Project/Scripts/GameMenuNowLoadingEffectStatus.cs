/*
 * Drives one loading-screen effect through a state machine stepped in Update. Awake hides the
 * sprite, stops the wobble tweens and sets WAIT, which Update ignores until Play switches to INIT.
 * Update then counts down OpenTime, places the sprite at random and plays OpenAnim, and waits for
 * it and its chained tweens to finish. After that it runs the wobble tweens for one second, plays
 * CloseAnim, and once that finishes clears IsActive and parks in NOACTIVE. The owner polls
 * IsActive to know when the effect has ended.
 */
using UnityEngine;
public class GameMenuNowLoadingEffectStatus : MonoBehaviour
{
    private const float CLOSE_LAST_TIME = 0.1f;		//徐々に消去するアニメーションの時間

    // エフェクト描画にかかる時間
	private const float DEFULT_DRAW_TIME = 1.0f;
	
	//アニメーションオブジェクト
	public SpriteTweenRealScale OpenAnim;							//外に向かって広がるアニメーション
	public SpriteTweenRealScale CloseAnim;							//ピンク色になって消えるアニメーション
	public UITweener[] WaitAnim;									//ぷにぷに

    /// <summary>
    /// Update acts only in INIT, OPEN, DRAW and CLOSE; WAIT and END have no case, and NOACTIVE does
    /// nothing.
    /// </summary>
    public STATE State;												//状態
	private UISprite Spr = null;									//スプライト
    public float OpenTime { get; set; }								// 表示開始までの時間
    
	private float DrawTime { get; set; }							// 表示時間

	public bool IsActive { get; set; }								// アクティブかを聞きたいプロパティ

    public enum STATE
    {
        WAIT,
        INIT,
        OPEN,
        DRAW,
        CLOSE,
        NOACTIVE,
        END,
    };

	/// <summary>
	/// 開く処理を行う
	/// </summary>
	public void Open()
	{
        // 自身の大きさを決める
        Vector2 size = new Vector3(172, 82);

        // With size 172x82, x falls between -320 and 234 (320 - 86) and y between -568 and 527
        // (568 - 41), with z fixed at 1.
        Vector3 Pos = new Vector3(Random.Range(-320,320-(size.x/2)), Random.Range(-568f, 568 - (size.y / 2)), 1);
        transform.localPosition = Pos;

		if(OpenAnim != null)
		{
			Spr = (UISprite)gameObject.GetComponent<UISprite>();
			if(Spr != null)
			{
				// The TopLeft pivot makes the random position the sprite's top-left corner.
				Spr.pivot = UIWidget.Pivot.TopLeft;
                Spr.width = (int)size.x;
                Spr.height = (int)size.y;
            }
			OpenAnim.Play();
		}
	}
	
	/// <summary>
	/// 閉じる処理を行う
	/// </summary>
	public void Close()
	{
		if(CloseAnim != null)
		{
			Spr = (UISprite)gameObject.GetComponent<UISprite>();
			if(Spr != null)
			{
				Spr.pivot = UIWidget.Pivot.Center;
			}
			CloseAnim.Play();
		}
	}

	/// <summary>
	/// ぷにぷにアニメーションのオン・オフをする
	/// </summary>
	public void ControlWaitAnim( bool Flag )
	{
		if(WaitAnim != null)
		{
			foreach(UITweener anim in WaitAnim)
			{
				if(Flag == true)
				{
					anim.enabled = true;
					anim.Play();
				}
				else
				{
					anim.enabled = false;
					// Disabling stops the tweener's per-frame update, and StopAllCoroutines also
					// ends any coroutine it started.
					anim.StopAllCoroutines();	
				}
			}
		}
	}
	
	/// <summary>
	/// アニメーションが止まっているかを聞く
	/// </summary>
	private bool IsAnimEnd( SpriteTween Target )
	{
		// A tween counts as finished only when it and every tween in its nextTweens are disabled.
		if(Target.enabled == true)
		{
			return false;
		}
		
		bool Flag = true;
		
		foreach( SpriteTween tween in Target.nextTweens )
		{
			if(tween.enabled == true)
			{
			    Flag = false;
				break;
			}
		}
		return Flag;
	}
	
	/// <summary>
	/// 実際に処理を開始させる
	/// </summary>
	public void Play()
	{
        State = STATE.INIT;
        // IsActive turns true here, so the owner does not treat an effect that is still counting
        // down as finished.
        IsActive = true;
    }

    //! 初期化
    void Start()
    {
	}
	
	//! 設定
    void Awake()
    {
		// ぷにぷにアニメーションを無効化する
		ControlWaitAnim( false );
        
        State = STATE.WAIT;												//パラメータを未処理に切り替える

        // 最初は見た目上見えないダミーなので、描画タイミングを遅らせる
        UISprite sp = gameObject.GetComponent<UISprite>();
        if (sp != null)
        {
            // The sprite stays invisible until the OPEN state sets its alpha to 1.
            sp.alpha = 0;
        }
    }
    
	//! 更新
    void Update()
    {
        switch (State)
        {
            case STATE.INIT:
                {
                    // 開く時間指定
                    if (OpenTime <= 0.0f)
                    {
                        Open();
                        State = STATE.OPEN;
                    }
                    OpenTime -= Time.deltaTime;
                }
                break;

            case STATE.OPEN:
                {
                    // オープンアニメーション
                    UISprite sp = gameObject.GetComponent<UISprite>();
                    if (sp != null)
                    {
                        sp.alpha = 1;
                    }

                    // The state stays OPEN, with the sprite kept visible, until the open tween
                    // chain stops.
                    if (IsAnimEnd(OpenAnim))
                    {
                        DrawTime = DEFULT_DRAW_TIME;							//描画時間セット
                        State = STATE.DRAW;										//状態を描画処理に
                        ControlWaitAnim(true);
                    }
                }
                break;

            case STATE.DRAW:
                {
                    //描画継続
                    if (DrawTime <= 0f)
                    {
                        Close();												//クローズアニメーション開始
                        State = STATE.CLOSE;										//状態をクローズ処理に
                        ControlWaitAnim(false);								//ぷにぷにアニメーションを無効化する
                    }
                    DrawTime -= Time.deltaTime;									//時間を減らす
                }
                break;

            case STATE.CLOSE:
                {
                    //アニメーションが止まったかを聞く
                    if (IsAnimEnd(CloseAnim))
                    {
                        // A false IsActive is what makes the spawner destroy this object and
                        // create a replacement.
                        IsActive = false;
                        State = STATE.NOACTIVE;
                    }
                }
                break;

            case STATE.NOACTIVE:
                {
                }
                break;

        }
	}
}
