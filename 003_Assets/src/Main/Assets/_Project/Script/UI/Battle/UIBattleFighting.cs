/*
 * Runs a timed blow-button minigame. StartFighting shows the UI, places three yellow hit windows
 * at random plus a fixed red one, and plays the in animation; when that ends, the timer gauge
 * starts. Update, called each frame, drains the HP bar, advances the gauge and, on the first
 * click, reports through ButtonClickHandler which window held the gauge angle. The push animation
 * then chains into the out animation, which hides the root. If the gauge runs out before any
 * click, Update reports a plain attack instead.
 */
using UnityEngine;

//タップ撃ち-演出連動UI(Mecanim対応版):UI挙動定義クラス
public class UIBattleFighting
{
	private const string								ROOT_OBJECT_PATH = "UIRoot/UiBattle_Fighting";


	/// <summary>
	/// Indexes m_Buttons in ButtonPath order.
	/// </summary>
	public enum eButton
	{
		ATTACK = 0,
		
		MAX,
	}
	// ボタンのパス郡
	private static readonly string[]					ButtonPath =
	new string[]{
		//ATTACK
		"BlowButton/BlowButton_btn"
	};
	private CommonButton[]								m_Buttons;

	public enum eLabel
	{
		ENEMY_NAME = 0,

		MAX,
	}
	// ラベルのパス郡
	private static readonly string[]					LabelPath =
	new string[]{
		//ENEMY_NAME
		"EnemyHp/EnemeyName_lbl"
	};
	private UILabel[]									m_Labels;

	/// <summary>
	/// Indexes m_Sprites in SpritePath order.
	/// </summary>
	public enum eSprite
	{
		ATTACK_TIMER_BLUE = 0,
		ATTACK_TIMER_YELLOW,
		ATTACK_TIMER_RED,
		ENEMY_HP_BAR,
		BUTTON_ANIM,
		
		MAX,
	}
	/// <summary>
	/// Angle where the first yellow segment starts; each of the three segments spans
	/// s_one_gauge_length, so together they cover 60 to 339.
	/// </summary>
	private static readonly float s_gauge_start = 60.0f;
	private static readonly float s_one_gauge_length = 93.0f;
	// スプライトのパス郡
	private static readonly string[]					SpritePath =
	new string[]{
		//ATTACK_TIMER_BLUE
		"BlowButton/HitTimerRing/BlowRingBlue",
		//ATTACK_TIMER_YELLOW
		"BlowButton/HitTimerRing/BlowRingYellow",
		//ATTACK_TIMER_RED
		"BlowButton/HitTimerRing/BlowRingRed",
		// ENEMY_HP_BAR
		"EnemyHp/EnemyLifeGaugeOn",
		// BUTTON_ANIM
		"BlowButton/BlowButton_btn/Glimmering"
	};
	private UISprite[]									m_Sprites;
	
	//アニメーション取得用
	private Animation									m_Animation;
	private ActiveAnimation								m_ActiveAnimation;

	//カスタムイベント
	public event System.Action<eButton, BlowGaugeOther.eGaugeType> ButtonClickHandler;	//ボタンクリックコールバックイベント
	
	public GameObject			RootObject	{ get; private set; }									//覗き込みUIルート
	/// <summary>
	/// Showing restarts the timer gauge and resets every window; hiding stops the timer.
	/// </summary>
	public bool									UIActive
	{
		set
		{
			RootObject.SetActive( value );

			if(value)
			{
				m_TimeGauge.StartTimer( true );
				for (int i = 0; i < m_GaugeList.Count; i++)
				{
					BlowGaugeOther gauge = m_GaugeList.GetGaugeOther(i);
					gauge.Reset();
				}
			}
			else
			{
				m_TimeGauge.StopTimer();
			}
		}
		get
		{
			return	RootObject.activeInHierarchy;
		}
	}

	/// <summary>ボタンの押下タイミングを見るゲージの最大時間です。</summary>
	private static readonly float BLOW_TIME = 3.0f;
	/// <summary>
	/// Created and stopped in the constructor; UIActive true and OnFinishedInAnimation start it.
	/// </summary>
	private BlowGaugeTimer m_TimeGauge;
	// HPbar----------
	private float m_Hp = 1.0f;
	/// <summary>
	/// Bar fill at the time the HP was last set. UpdateHp lowers the fill toward m_Hp by (m_Damage
	/// - m_Hp) per second, so the gap closes in about one second: with fill 1.0, SetEnemyHp(0.4,
	/// false) subtracts 0.6 × deltaTime each frame, clamped at 0.4. A fill already at or below m_Hp
	/// is left as is, so a rise in HP shows only when bclear snaps it.
	/// </summary>
	private float m_Damage = 1.0f;
	// ---HPbar
	
	private bool m_Tapped;

	/// <summary>
	/// Hit windows for the current fight, rebuilt by StartFighting.
	/// </summary>
	private BlowGaugeOtherList m_GaugeList = new BlowGaugeOtherList();
	
	public UIBattleFighting( GameObject i_root )
	{
		RootObject = i_root;
		if(RootObject == null){
			RootObject = GameObject.Find(ROOT_OBJECT_PATH);
		}

		//ボタン群
		m_Buttons = new CommonButton[(int)eButton.MAX];
		for( int s_Index = 0; s_Index < (int)eButton.MAX; ++s_Index ) {
			m_Buttons[s_Index] = RootObject.transform.Find(ButtonPath[s_Index]).GetComponent<CommonButton>();
		}
		//ラベル群
		m_Labels = new UILabel[(int)eLabel.MAX];
		for( int s_Index = 0; s_Index < (int)eLabel.MAX; ++s_Index ) {
			m_Labels[s_Index] = RootObject.transform.Find(LabelPath[s_Index]).GetComponent<UILabel>();
		}
		//スプライト群
		m_Sprites = new UISprite[(int)eSprite.MAX];
		for( int s_Index = 0; s_Index < (int)eSprite.MAX; ++s_Index ) {
			m_Sprites[s_Index] = RootObject.transform.Find(SpritePath[s_Index]).GetComponent<UISprite>();
		}
		//アニメーター取得
		m_Animation = RootObject.transform.Find("BlowButton").animation;
		// 自動再生OFF
		m_Animation.playAutomatically = false;

		m_TimeGauge = new BlowGaugeTimer(BLOW_TIME);
		m_TimeGauge.StopTimer();
	}

	public void Update()
	{
		// HPbarの残量更新
		UpdateHp();

		// Running out of time takes priority over a click in the same frame.
		m_TimeGauge.UpdateGauge();
		// 最大時間を超えると
		if (m_TimeGauge.IsEndTrigger)
		{
			// 通常打ち扱いでコールバックを呼ぶ
			ButtonClickHandler(eButton.ATTACK, BlowGaugeOther.eGaugeType.NON);	//基本、攻撃タップ
			// これでもうUpdate内は実行されない
			return;
		}

		// ゲージの現在の大きさを取得
		float a = m_TimeGauge.GaugeData.currAngle;

		//ボタンタッチ判定
		if(!m_Tapped)
		{
			// NOTE: 直前にタップされたら、通常撃ち扱いになる
			for ( int i_Index = 0; i_Index < (int)eButton.MAX; i_Index++ )
			{
				//ボタンにタッチがあった場合
				if(m_Buttons[ i_Index ].IsClick)
				{
					//状態リセットし、タッチ情報初期化する
					m_Buttons[ i_Index ].ResetState();

					//ボタンクリックコールバックイベント
					if(ButtonClickHandler != null)
					{
						// Set when a window holds the angle; if none does, the click is reported
						// as NON.
						bool b = false;

						// Windows are tried in list order and the first one holding the angle
						// wins, skipping null or ended entries. The gauge stops at the first live
						// window checked, so the angle stays frozen at the click.
						for (int j = 0; j < m_GaugeList.Count; j++)
						{
							var gauge = m_GaugeList.GetGaugeOther(j);

							if(gauge == null) continue;
							// 演出中は何もしない
							if(gauge.IsEnd) continue;

							// 時間設定ゲージを止める
							m_TimeGauge.StopTimer();

							// ゲージの範囲に入っているか
							if(gauge.IsInGaugeAngle(a))
							{
								ButtonClickHandler(eButton.ATTACK, gauge.GaugeType);	//基本、攻撃タップ
								b = true;
								break;
							}
						}

						if(!b)
						{
							// どのゲージにも当たっていない場合、通常呼び出しする
							ButtonClickHandler(eButton.ATTACK, BlowGaugeOther.eGaugeType.NON);	//基本、攻撃タップ
						}

						//押下とボタンに連動するアニメーションを再生する
						m_ActiveAnimation = ActiveAnimation.Play( m_Animation, "Battle_BlowButton_push", AnimationOrTween.Direction.Forward );
						EventDelegate.Set( m_ActiveAnimation.onFinished, OnFinishedPushAnimation );
					}

					//タップ通知へ
					m_Tapped = true;
				}
			}
		}

		// Live windows keep getting the current angle, even after a click.
		for (int i = 0; i < m_GaugeList.Count; i++)
		{
			var gauge = m_GaugeList.GetGaugeOther(i);
			
			if(gauge == null) continue;
			if(gauge.IsEnd) continue;
			
			gauge.UpdateGauge(a);
		}
	}

	// HPbarを減らす。
	public void UpdateHp()
	{
		// 一致しているか、減らする必要がない時は何もしない
		if(m_Sprites[(int)eSprite.ENEMY_HP_BAR].fillAmount <= m_Hp) return;

		// 今動的に減らしているゲージを取得
		float f = m_Sprites[(int)eSprite.ENEMY_HP_BAR].fillAmount;
		// ダメージを受けた量をゲージと同じ単位に直す
		float damage = (m_Damage - m_Hp) * Time.deltaTime / 1.0f;

		// 少しずつゲージの大きさを減らしていく
		f = Mathf.Clamp(f - damage, m_Hp, 1.0f);

		// 減らされた分を反映させて終わり
		m_Sprites[(int)eSprite.ENEMY_HP_BAR].fillAmount = f;
	}

	//敵Hp 0.0〜1.0
	public void SetEnemyHp( float i_Hp, bool bclear = true  )
	{
		// With bclear true, the bar snaps to i_Hp and m_Damage equals m_Hp, leaving UpdateHp
		// nothing to drain; with bclear false, the current fill becomes the start of the drain.
		m_Hp = i_Hp;
		if(bclear){
			m_Sprites[(int)eSprite.ENEMY_HP_BAR].fillAmount = m_Hp;
		}
		m_Damage = m_Sprites[(int)eSprite.ENEMY_HP_BAR].fillAmount;
	}
	
	//敵名
	public void SetEnemyName( string i_Name )
	{
		m_Labels[ (int)eLabel.ENEMY_NAME ].text = i_Name;
	}
	
	//インアニメーション終了イベント
	public void OnFinishedInAnimation()
	{
		// ゲージが動き始める
		m_TimeGauge.StartTimer( true );

		// Runs when the in animation ends; only then does the gauge start moving and the glimmer
		// sprite appear.
		for (int i = 0; i < m_GaugeList.Count; i++)
		{
			var gauge = m_GaugeList.GetGaugeOther(i);
			
			// ゲージの状態を元に戻す。
			gauge.Reset();
		}
		//ターゲットタップ許可を戻すアニメーションを再生する
		m_Sprites[(int)eSprite.BUTTON_ANIM].gameObject.SetActive( true );
	}
	
	//アウトアニメーション終了イベント
	public void OnFinishedOutAnimation()
	{
		//タッチ情報初期化
		for ( int i_Index = 0; i_Index < (int)eButton.MAX; i_Index++ )
		{
			// Final step after the out animation: pending clicks are cleared, the glimmer is
			// hidden and the root deactivated.
			m_Buttons[ i_Index ].ResetState();
		}

		//ターゲットタップ許可を戻すアニメーションを再生する
		m_Sprites[(int)eSprite.BUTTON_ANIM].gameObject.SetActive( false );

		RootObject.SetActive(false);
	}
	
	//押下アニメーション終了イベント
	public void OnFinishedPushAnimation()
	{
		//アウトアニメーションが再生の連動動作を設定する
		m_ActiveAnimation = ActiveAnimation.Play( m_Animation, "Battle_BlowButton_out", AnimationOrTween.Direction.Forward );
		EventDelegate.Set( m_ActiveAnimation.onFinished, OnFinishedOutAnimation );
	}
	//--------------------------------------------
	
	public void StartFighting(float in_blowTiming)
	{
		// The yellow sizes 18, 36 and 54 are shuffled by one of six permutations, and a single
		// random fraction f2 places every window in its segment. Example: pattern 0 with f2 0.5
		// gives windows at 97.5–115.5, 181.5–217.5 and 265.5–319.5.
		UIActive = true;
		m_TimeGauge.Reset();
		// NOTE: ゲージの経過時間で設定する値のはず
		m_TimeGauge.BlowTiming = in_blowTiming;

		float[] arr = new float[6];

		float[] intArr = { 18.0f, 36.0f, 54.0f };

		int[] intArr2 = { 
			0, 1, 2,
			0, 2, 1,
			1, 0, 2,
			1, 2, 0,
			2, 0, 1,
			2, 1, 0,
		};

		// 6通りのパターン
		int if1 = Random.Range(0, 6);
		// 角度の大きさは変えずに、場所をランダムにする
		float f2 = Random.Range(0f, 1f);

		float f3 = s_gauge_start;

		// Each start is the segment start plus (93 - size) × f2, so f2 0 puts the window at the
		// start of its segment and f2 1 ends it exactly at the segment's end.
		for (int i = 0; i < 3; i++)
		{
			// ゲージの大きさをランダムで設定
			float f = intArr[intArr2[if1 * 3 + i]];

			// ゲージを置く場所もランダムに配置する
			arr[i * 2]     = f3 + (s_one_gauge_length - f) * f2;
			arr[i * 2 + 1] = arr[i * 2] + f;

			// ずらし位置固定
			f3 += s_one_gauge_length;
		}
		
		// The red window is fixed at 342 to 360, past the last yellow segment.
		BlowGaugeOther[] others = new BlowGaugeOther[4]
		{
			new BlowGaugeOther(BlowGaugeOther.eGaugeType.YELLOW,arr[0],  arr[1]),
			new BlowGaugeOther(BlowGaugeOther.eGaugeType.YELLOW,arr[2],  arr[3]),
			new BlowGaugeOther(BlowGaugeOther.eGaugeType.YELLOW,arr[4],  arr[5]),
			// NOTE: この値によって、当たり判定が毎回ことなるゲージの大きさを調整出来る
			new BlowGaugeOther(BlowGaugeOther.eGaugeType.RED,342,  360),
		};
		
		// ゲージの長さ
		float length = m_TimeGauge.GaugeData.lengthAngle;
		float endTime = m_TimeGauge.EndTime;
		m_GaugeList.Clear();
		// The list gets the gauge's full angle length and end time along with the windows.
		m_GaugeList.Add(others, length, endTime);

		// 初期化
		for (int i = 0; i < m_GaugeList.Count; i++)
		{
			var gauge = m_GaugeList.GetGaugeOther(i);

			gauge.Reset();
		}

		// Re-arms click handling; only a click or EndFighting sets it again, so each fight takes
		// one click.
		m_Tapped = false;

		m_ActiveAnimation = ActiveAnimation.Play( m_Animation, "Battle_BlowButton_in", AnimationOrTween.Direction.Forward );
		EventDelegate.Set( m_ActiveAnimation.onFinished, this.OnFinishedInAnimation );
	}
	
	/// <summary>
	/// Ends a fight without a click: it stops the gauge, blocks clicks and plays the out animation,
	/// whose finish hides the root.
	/// </summary>
	public void EndFighting()
	{
		m_TimeGauge.StopTimer();

		m_Tapped = true;

		//アウトアニメーションが再生の連動動作を設定する
		m_ActiveAnimation = ActiveAnimation.Play( m_Animation, "Battle_BlowButton_out", AnimationOrTween.Direction.Forward );
		EventDelegate.Set( m_ActiveAnimation.onFinished, this.OnFinishedOutAnimation );
	}
	
	public void TestPush()
	{
		//押下とボタンに連動するアニメーションを再生する
		m_ActiveAnimation = ActiveAnimation.Play( m_Animation, "Battle_BlowButton_push", AnimationOrTween.Direction.Forward );
		EventDelegate.Set( m_ActiveAnimation.onFinished, this.OnFinishedPushAnimation );
	}
	
	/// <summary>
	/// Plays the out clip with no finish handler, so the root stays active afterward.
	/// </summary>
	public void TestOut()
	{
		//アウトアニメーションが再生の連動動作を設定する
		m_Animation.Play( "Battle_BlowButton_out" );
	}
}
