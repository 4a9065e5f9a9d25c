/*
 * Controls the aiming and analysis overlay used in shot mode: a scan readout, a crime-coefficient
 * panel with a count-up, and one of four target-status sprites. Every child is resolved by fixed
 * path from a root that comes from the argument or, when that is null, is chosen by the scan flag.
 * Showing the crime-coefficient panel plays an analyze animation, and its finish callback sets
 * m_RestTime. Update then counts the label from zero up to the value stored by SetCrimeCoefficient
 * over m_EndTime seconds, then reveals the target markers and plays a final clip.
 */
using UnityEngine;

public class UIBattleShotMode
{
	/// <summary>
	/// Indexed by eGameObject, so entries must stay in the enum's order; the same holds for
	/// LabelPath with eLabel and SpritePath with eSprite.
	/// </summary>
	private static readonly string[] GameObjectPath = {
		"Aim",
		"Analyze",
		"Aim/Aim_RingS",
		"Aim/Aim_Disp",
		"Analyze/Analyze_Target",
		"Analyze/Analyze_TargetW",
		"Analyze/Analyze_base/EnmCrimeCoefficient",
		"Analyze/Analyze_base/EnmThreatJudgement",
		"Analyze/EnmDestroy",
	};

	private static readonly string[] LabelPath = {
		"Analyze/CrimeCoefficientCountMain_lbl",
		"Analyze/CrimeCoefficientCountSub_lbl",
		"Aim/ScanningCount_lbl",
	};

	private static readonly string[] SpritePath = {
		"Analyze/TargetStatsElimination",
		"Analyze/TargetStatsParalyze",
		"Analyze/TargetStatsDecomposer",
		"Analyze/TargetStatsLock",
	};

	public enum eGameObject
	{
		SCAN = 0,
		CRIME_COEFFICIENT,
		RING_S,
		DISP,
		TARGET,
		TARGET_W,
		ENM_CRIME_COEFFICIENT,
		ENM_THREAT_JUDGEMENT,
		ENM_DESTORY,

		MAX
	}

	public enum eLabel
	{
		CRIME_COEFFICIENT = 0,
		CRIME_COEFFICIENT_SUB,
		SCAN,

		MAX
	}

	public enum eSprite
	{
		TARGET_ELIMINATION = 0,
		TARGET_PARALYZE,
		TARGET_DECOMPOSER,
		TARGET_LOCK,

		MAX
	}

	/// <summary>
	/// Used only by SetTarget; its order mirrors eSprite, but nothing converts between the two.
	/// </summary>
	public enum eTarget
	{
		ELIMINATION = 0,
		PARALYZE,
		DECOMPOSER,
		LOCK,

		MAX
	}

    // Root Object
    public UnityEngine.GameObject RootObject	{ get; private set; }

    // Local Position
    public UnityEngine.Vector3 LocalPosition	{
    									get { return this.RootObject.transform.localPosition; }
    									set { this.RootObject.transform.localPosition = value; }
										}

    public UnityEngine.Vector3 Position			{
    									get { return this.RootObject.transform.position; }
										set { this.RootObject.transform.position = value; }
											}

	// アニメーションで設定されたisActiveを取得できるように
	private UnityEngine.GameObject[]	m_GameObjects;
	private UILabel[] 					m_Labels;
	private UISprite[]					m_Sprites;

	// ターゲット（敵）
	private BCR_TPS_Enemy m_Enemy;

	// タイマー
	private float m_Timer;
	// 呼び出し終了用ActiveAnimation
	private ActiveAnimation m_ActiveAnimation;

	// 終了用定数
	private float m_EndTime = 0.5f;

    // ルートとなるオブジェクトを受けとる（NULLなら自前で取得してくる）
    public UIBattleShotMode( UnityEngine.GameObject i_Root, bool i_Sscandflag )
    {
        this.RootObject = i_Root;
		if ( this.RootObject == null ) 
		{
			// スキャン用とアナライズ用でオブジェクトが違うので条件分岐
			if ( false == i_Sscandflag ) {
	            this.RootObject = UnityEngine.GameObject.Find("UIRoot/UiBattle_ShotMode"); 
			}
			else
			{
	            this.RootObject = UnityEngine.GameObject.Find("UIRoot/UiBattle_ShotMode_Scaned"); 
			}
		}

		// オブジェクト参照用
		this.m_GameObjects = new UnityEngine.GameObject[(int)eGameObject.MAX];
		for ( int i = 0 ; i < (int)eGameObject.MAX; i++)
		{
			// Transform.Find takes paths relative to the root; a missing child makes Find return
			// null and this line throw, so the root must contain every listed path.
			this.m_GameObjects[i] = this.RootObject.transform.Find(GameObjectPath[i]).gameObject;
		}
		
		// ラベル参照用
		this.m_Labels = new UILabel[(int)eLabel.MAX];
		for ( int i = 0 ; i < (int)eLabel.MAX; i++)
		{
			this.m_Labels[i] = this.RootObject.transform.Find(LabelPath[i]).GetComponent<UILabel>();
		}
		
		// スプライト参照用
		if ( false == i_Sscandflag ) {	// スキャン済みではない場合のみ
			// Sprites are resolved only for the unscanned layout; with i_Sscandflag true m_Sprites
			// stays null, so SetTarget and setting CrimeCoefficientUIActive to true require an
			// instance built with the flag false.
			this.m_Sprites = new UISprite[(int)eSprite.MAX];
			for ( int i = 0 ; i < (int)eSprite.MAX; i++)
			{
				this.m_Sprites[i] = this.RootObject.transform.Find(SpritePath[i]).GetComponent<UISprite>();
			}
		}
    }
    
    /// <summary>
    /// サイマティックスキャンのUIのアクティブ状態
    /// </summary>
    public bool CymaticScanUIActive
    {
    	// Uses activeInHierarchy, so this reads false whenever the root is inactive, even if the
    	// SCAN object itself is enabled.
    	get{ return this.m_GameObjects[(int)eGameObject.SCAN].activeInHierarchy; }
    	set{
    			// アクティブ状態
				this.m_GameObjects[(int)eGameObject.SCAN].SetActive(value);

				// サイマティックスキャンUIはアニメーションにてアクティブにするか設定を切り替えるので無理やり起動
				if ( value )
				{
					// アニメーション再生
					this.m_ActiveAnimation = ActiveAnimation.Play
							(this.RootObject.animation, "Battle_ShotModeScan", AnimationOrTween.Direction.Forward);
					// アニメーション終了時にコールバックを受け取る
					EventDelegate.Set( this.m_ActiveAnimation.onFinished, this.OnFinishedScan );
				}

				// Remembered for SetActiveScan, which restores the panel only if the last value
				// set here was true.
				this.m_IsActiveScan = value;
			}
    }

    /// <summary>
    /// クライムコエフィスエレントのUIのアクティブ状態
    /// </summary>
    public bool CrimeCoefficientUIActive
    {
    	get{ return this.m_GameObjects[(int)eGameObject.CRIME_COEFFICIENT].activeInHierarchy; }
    	set{
				//----
				// アクティブ切り替え

    			// クライムコエフィスエレント
				this.m_GameObjects[(int)eGameObject.CRIME_COEFFICIENT].SetActive(value);

				// クライムコエフィスエレントUIはアニメーションにてアクティブにするか設定を切り替えるので無理やり起動
				if ( value )
				{
					//----
					// 色情報初期化

					// ターゲット表示を非表示にする
					this.m_GameObjects[(int)eGameObject.TARGET].SetActive(false);
					// The target markers stay hidden until the count-up in UpdateCountup finishes
					// and re-enables them.
					this.m_GameObjects[(int)eGameObject.TARGET_W].SetActive(false);

					// 銃の種類
					if ( this.m_Sprites[(int)eSprite.TARGET_ELIMINATION].gameObject.activeSelf )	{
						// Visible status sprites start out transparent, and the alpha is cleared
						// on a copy because Color is a struct.
						var	color = this.m_Sprites[(int)eSprite.TARGET_ELIMINATION].color;
						color.a = 0;
						this.m_Sprites[(int)eSprite.TARGET_ELIMINATION].color = color;
					}
					
					if ( this.m_Sprites[(int)eSprite.TARGET_LOCK].gameObject.activeSelf )	{
						var	color = this.m_Sprites[(int)eSprite.TARGET_LOCK].color;
						color.a = 0;
						this.m_Sprites[(int)eSprite.TARGET_LOCK].color = color;
					}
					

					// 色情報初期化（判定結果と違反定数）
					if ( this.m_Sprites[(int)eSprite.TARGET_PARALYZE].gameObject.activeSelf )
					{
						var	color = this.m_Sprites[(int)eSprite.TARGET_PARALYZE].color;
						color.a = 0;
						this.m_Sprites[(int)eSprite.TARGET_PARALYZE].color = color;
					}

					if (this.m_Sprites[(int)eSprite.TARGET_DECOMPOSER].gameObject.activeSelf )
					{
						// A Decomposer target also shows the destroy indicator;
						// SetCrimeCoefficient hides it again, so it has to be called before this
						// setter for the indicator to stay visible.
						var	color = this.m_Sprites[(int)eSprite.TARGET_DECOMPOSER].color;
						color.a = 0;
						this.m_Sprites[(int)eSprite.TARGET_DECOMPOSER].color = color;
					
						this.m_GameObjects[(int)eGameObject.ENM_DESTORY].SetActive(true);
					}
				
					// アニメーション再生
					this.m_ActiveAnimation = ActiveAnimation.Play
							(this.RootObject.animation, "Battle_ShotModeAnalyze", AnimationOrTween.Direction.Forward);
					// アニメーション終了時にコールバックを受け取る
					EventDelegate.Set( this.m_ActiveAnimation.onFinished, this.OnFinishedAnalyze );
				}

				// Scaned sets this to false through the property, so SetActiveCrime(true) will not
				// bring the panel back afterward.
				this.m_IsActiveCrime = value;
			}
    }

    /// <summary>
    /// ターゲット
    /// </summary>
    public BCR_TPS_Enemy Enemy
    {
    	get{ return this.m_Enemy; }
    	set{ this.m_Enemy = value; }
    }

	// 各種数値
	private float m_CrimeCoefficient		= 0;
	private int m_CrimeCoefficientSub		= 0;

	// 計算用
	private float m_RestTime				= 0;// 次回リセットまでの時間

	/// <summary>
	/// フレーム毎の更新処理
	/// </summary>
	public void Update()
	{
		//----
		// クライムコエフィスエレントのカウントアップ演出

		this.UpdateCountup();

	}

	/// <summary>
	/// クライムコエフィスエレントのカウントアップ演出
	/// </summary>
	private void UpdateCountup()
	{
		// m_RestTime stays zero until OnFinishedAnalyze arms it, and ResetTimer or a finished
		// count-up returns it to zero, so the count-up runs once per arming.
		if ( this.m_RestTime <= 0 )
		{
			return;
		}

		// カウント減らす
		this.m_RestTime = Mathf.Max( 0, this.m_RestTime - Time.deltaTime );

		// 経過時間
		var timer = Mathf.Clamp( this.m_RestTime / this.m_EndTime, 0, 1.0f );
		// Counts up from zero as m_RestTime drains: with m_CrimeCoefficient 120 and m_EndTime 0.5,
		// after 0.2 s m_RestTime is 0.3 and timer is 0.6, so the label shows 48.0; at zero it
		// shows 120.0.
		var result = this.m_CrimeCoefficient - ( this.m_CrimeCoefficient * timer );

		// 設定
		this.m_Labels[(int)eLabel.CRIME_COEFFICIENT].text		= result.ToString("F1");

		//----

		if ( this.m_RestTime <= 0 )
		{
			// Runs only on the frame m_RestTime reaches zero, since the next call returns early;
			// the base value appears only now.
			this.m_Labels[(int)eLabel.CRIME_COEFFICIENT_SUB].text = this.m_CrimeCoefficientSub.ToString();

			// アクティブ状態
			this.m_GameObjects[(int)eGameObject.TARGET].SetActive(true);
			this.m_GameObjects[(int)eGameObject.TARGET_W].SetActive(true);

			// アニメーション再生
			this.m_ActiveAnimation = ActiveAnimation.Play
					(this.RootObject.animation, "Battle_SMAnalyzeCountup", AnimationOrTween.Direction.Forward);
			// アニメーション終了時にコールバックを受け取る
			EventDelegate.Set( this.m_ActiveAnimation.onFinished, this.OnFinishedCountup );
		}
	}

	/// <summary>
	/// サイマティックスキャン値の見せ方
	/// </summary>
	public void SetCymaticScan( float i_Value )
	{
		// 小数点１桁表示
		this.m_Labels[(int)eLabel.SCAN].text = i_Value.ToString("F1");
	}

	/// <summary>
	/// クライム・コエフィスエントの見せ方
	/// </summary>
	public void SetCrimeCoefficient( float i_CrimeCoefficient, int i_Base )
	{
		// Zero and negative values take the else branch and show the threat judgement instead of
		// the numeric readout.
		if ( 0.0f < i_CrimeCoefficient )
		{
			var	value = 0.0f;
			var	js = 0;

			this.m_Labels[(int)eLabel.CRIME_COEFFICIENT].gameObject.SetActive(true);
			this.m_Labels[(int)eLabel.CRIME_COEFFICIENT_SUB].gameObject.SetActive(true);
			// The labels start at 0.0 and 0, and UpdateCountup later fills in the stored values.
			this.m_Labels[(int)eLabel.CRIME_COEFFICIENT].text = value.ToString("F1");
			this.m_Labels[(int)eLabel.CRIME_COEFFICIENT_SUB].text = js.ToString();

			this.m_GameObjects[(int)eGameObject.ENM_CRIME_COEFFICIENT].SetActive(true);
			this.m_GameObjects[(int)eGameObject.ENM_THREAT_JUDGEMENT].SetActive(false);
		}
		else
		{
			this.m_Labels[(int)eLabel.CRIME_COEFFICIENT].gameObject.SetActive(false);
			this.m_Labels[(int)eLabel.CRIME_COEFFICIENT_SUB].gameObject.SetActive(false);

			this.m_GameObjects[(int)eGameObject.ENM_CRIME_COEFFICIENT].SetActive(false);
			this.m_GameObjects[(int)eGameObject.ENM_THREAT_JUDGEMENT].SetActive(true);
		}

		// 撃破表示は無条件で非表示
		this.m_GameObjects[(int)eGameObject.ENM_DESTORY].SetActive(false);

		// 終了時の数値設定
		this.m_CrimeCoefficient = i_CrimeCoefficient;
		// The values are only stored here; nothing shows them until the analyze animation finishes
		// and the count-up runs.
		this.m_CrimeCoefficientSub = i_Base;
	}

	/// <summary>
	/// ターゲット設定
	/// </summary>
	public void SetTarget( eTarget i_Target )
	{
		// Exactly one status sprite is left active, and the CrimeCoefficientUIActive setter then
		// zeroes the alpha of whichever one that is. MAX and other values leave all four
		// unchanged.
		switch( i_Target )
		{
			case eTarget.ELIMINATION:
				this.m_Sprites[(int)eSprite.TARGET_ELIMINATION].gameObject.SetActive(true);
				this.m_Sprites[(int)eSprite.TARGET_PARALYZE].gameObject.SetActive(false);
				this.m_Sprites[(int)eSprite.TARGET_DECOMPOSER].gameObject.SetActive(false);
				this.m_Sprites[(int)eSprite.TARGET_LOCK].gameObject.SetActive(false);
				break;
			
			case eTarget.PARALYZE:
				this.m_Sprites[(int)eSprite.TARGET_ELIMINATION].gameObject.SetActive(false);
				this.m_Sprites[(int)eSprite.TARGET_PARALYZE].gameObject.SetActive(true);
				this.m_Sprites[(int)eSprite.TARGET_DECOMPOSER].gameObject.SetActive(false);
				this.m_Sprites[(int)eSprite.TARGET_LOCK].gameObject.SetActive(false);
				break;
			
			case eTarget.DECOMPOSER:
				this.m_Sprites[(int)eSprite.TARGET_ELIMINATION].gameObject.SetActive(false);
				this.m_Sprites[(int)eSprite.TARGET_PARALYZE].gameObject.SetActive(false);
				this.m_Sprites[(int)eSprite.TARGET_DECOMPOSER].gameObject.SetActive(true);
				this.m_Sprites[(int)eSprite.TARGET_LOCK].gameObject.SetActive(false);
				break;
			
			case eTarget.LOCK:
				this.m_Sprites[(int)eSprite.TARGET_ELIMINATION].gameObject.SetActive(false);
				this.m_Sprites[(int)eSprite.TARGET_PARALYZE].gameObject.SetActive(false);
				this.m_Sprites[(int)eSprite.TARGET_DECOMPOSER].gameObject.SetActive(false);
				this.m_Sprites[(int)eSprite.TARGET_LOCK].gameObject.SetActive(true);
				break;
		}
	}
	
	/// <summary>
	/// タイマー
	/// </summary>
	/// <returns>true：終了 false：継続</returns>
	public bool SetTimer( float i_Time )
	{
		// Accumulates across calls until ResetTimer; with i_Time 0.5 the third call reaches 1.5
		// and returns true, and every later call also returns true.
		this.m_Timer += i_Time;
		
		if ( 1.5f <= this.m_Timer )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// タイマー解除
	/// </summary>
	public void ResetTimer()
	{
        this.m_Timer = 0.0f;
        // Also cancels any count-up in progress, since UpdateCountup returns early while
        // m_RestTime is zero.
        this.m_RestTime = 0.0f;
	}

	/// <summary>
	/// スキャン済み状態にする
	/// </summary>
	public void Scaned()
	{
		// スキャン中のリングの非表示化
		this.m_GameObjects[(int)eGameObject.RING_S].SetActive(false);
		
		// スキャン中のディスプレイの非表示化
		this.m_GameObjects[(int)eGameObject.DISP].SetActive(false);
		
		// スキャン中の数値の非表示化
		this.m_Labels[(int)eLabel.SCAN].text = string.Empty;

		// スキャン終了後も表示させないようにする
		this.CrimeCoefficientUIActive = false;
	}

	/// <summary>
	/// スキャンUIの表示切り替え
	/// </summary>
	public void SetActiveScan( bool i_Active )
	{
		// Showing restores the panel only if the CymaticScanUIActive setter last received true,
		// while hiding is unconditional. Neither branch changes that remembered flag or replays
		// the scan animation.
		if ( i_Active ) {
			// true を設定したときは、記憶した設定に合わせる
			if ( this.m_IsActiveScan == true )	{
				this.m_GameObjects[(int)eGameObject.SCAN].SetActive(true);
			}
		} else {
			this.m_GameObjects[(int)eGameObject.SCAN].SetActive(false);
		}
	}
	
	public void SetActiveCrime( bool i_Active )
	{
		// Follows the same rule for the crime-coefficient panel, using the flag kept by
		// CrimeCoefficientUIActive.
		if ( i_Active ) {
			// true を設定したときは、記憶した設定に合わせる
			if ( this.m_IsActiveCrime == true )	{
				this.m_GameObjects[(int)eGameObject.CRIME_COEFFICIENT].SetActive(true);
			}
		} else {
			this.m_GameObjects[(int)eGameObject.CRIME_COEFFICIENT].SetActive(false);
		}
	}
	
	// アクティブ設定記憶
	private bool m_IsActiveScan		= false;
	private bool m_IsActiveCrime	= false;

	/// <summary>
	/// スキャンアニメーション終了時のコールバックデリゲート
	/// </summary>
	public void OnFinishedScan()
	{
	}
	
	/// <summary>
	/// アナライズ演出終了時のデリゲート
	/// </summary>
	public void OnFinishedAnalyze()
	{
		// Starts the count-up, so UpdateCountup runs for m_EndTime (0.5 s) of frame time from
		// here.
		this.m_RestTime = this.m_EndTime;
	}

	/// <summary>
	/// 終了時のカウントアップ演出デリゲート
	/// </summary>
	public void OnFinishedCountup()
	{
	}
}
