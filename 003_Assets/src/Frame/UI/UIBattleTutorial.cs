/*
 * Runs the battle tutorial overlay: a speech balloon that slides in on the right or left, a
 * tap-hint icon in two variants, a black background and a set of highlight masks. All of these are
 * child objects that are looked up once under one root and hidden at construction. Callers show a
 * message with StartMessage, point at things with DispTouchIcon or DispMask, and close the message
 * with EndMessage. When the close animation finishes, its callback hides everything except the tap
 * icons. That turns the background off, which is what makes IsEndTutorial read true.
 */
using UnityEngine;

public class UIBattleTutorial
{
	#region // enum
	// ゲームオブジェクト
	public enum eGameObject : int
	{
		/// <summary>
		/// Each value indexes both m_GameObjects and GameObjectPath, so this order must match the
		/// path list entry for entry; MAX is the array length.
		/// </summary>
		TARO = 0,
		TARO_R,
		GINOZA_R,
		GINOZA_L,
		BG,
		SCAN,
		ENEMY_GAUGE,
		DOMINATOR_BTN,
		EVADE_BTN,
		LIFE_GAUGE,
		CRIME_COEFFICIENT,
		ELIMINATOR_GAUGE,
		SUB_DOMINATOR,
		BLOW_BTN,
		NEGO_BTN,
		NEGO_COMMAND,
		ENEMY_1,
		ENEMY_2,
		RESULT_FINISH,

		MAX
	}
	// ラベルのenum
	public enum eLabel : int
	{
		/// <summary>
		/// Indexes LabelPath and m_Labels: TEXT_R is the balloon label under the right-hand
		/// character object and TEXT_L the one under the left.
		/// </summary>
		TEXT_R = 0,
		TEXT_L,
		MAX
	}
	#endregion

	#region // メンバ変数
	// ゲームオブジェクトパス
	private static readonly string[]	GameObjectPath =
	{
		"TaroTouch",
		"TaroTouchRight",
		"GnzRight",
		"GnzLeft",
		"MaskBG/BlackBG",
		"MaskBG/TuScan",
		"MaskBG/TuEnemyGauge",
		"MaskBG/TuDminatorBtn",
		"MaskBG/TuEvadeBtn",
		"MaskBG/TuLifeGauge",
		"MaskBG/TuCrimeCoefficient",
		"MaskBG/TuEliminatorGauge",
		"MaskBG/TuSubDominator",
		"MaskBG/TuBlowBtn",
		"MaskBG/TuNegPossBtn",
		"MaskBG/TuNegCommand",
		"MaskBG/TuEnemys1",
		"MaskBG/TuEnemys2",
		"ResultFinish",
	};
	// ラベルパス
	private static readonly string[]	LabelPath =
	{
		"GnzRight/TuSpeachBalloon/BaTutorialText_lbl",
		"GnzLeft/TuSpeachBalloon/BaTutorialText_lbl",
	};

	// ゲームオブジェクト
	private GameObject[]				m_GameObjects;
	// ラベル
	private UILabel[]					m_Labels;
	// メッセージのアクティブアニメーション
	private ActiveAnimation				m_ActiveAnimationGinoza;
	// タッチアイコンのアクティブアニメーション
	private ActiveAnimation				m_ActiveAnimationTaro;
	#endregion

	#region // プロパティ
	// Rootゲームオブジェクト
	public GameObject	RootObject { get; private set; }
	// UIの表示フラグ
	public bool			UIActive
	{
		get
		{
			return RootObject.activeSelf;
		}
		set
		{
			RootObject.SetActive( value );
		}
	}
	// チュートリアルの終了フラグ
	public bool			IsEndTutorial
	{
		get
		{
			// The black background is switched on by every StartMessage call and switched off by
			// OnFinishedEndMessage or by a DispMask call on BG, so its inactive state marks the
			// end; it also reads true before the first message.
			return !m_GameObjects[(int)eGameObject.BG].activeSelf;
		}
	}
	#endregion

	public UIBattleTutorial( GameObject i_root )
	{
		// ルートオブジェクトの設定
		RootObject = i_root;
		// A null argument falls back to a scene-wide lookup by name.
		if ( RootObject == null )
		{
			// なかったら名前で検索
			RootObject = GameObject.Find("UIRoot/UiBattle_Tutorial");
		}

		// ゲームオブジェクトの設定
		m_GameObjects = new GameObject[(int)eGameObject.MAX];
		for ( int i = 0 ; i < (int)eGameObject.MAX ; i ++ )
		{
			// Transform.Find returns null for a path that does not exist, so a renamed child
			// throws NullReferenceException here at construction.
			m_GameObjects[i] = RootObject.transform.Find( GameObjectPath[i] ).gameObject;
		}

		// ラベルオブジェクトの設定
		m_Labels = new UILabel[(int)eLabel.MAX];
		for ( int i = 0 ; i < (int)eLabel.MAX ; i ++ )
		{
			m_Labels[i] = RootObject.transform.Find( LabelPath[i] ).GetComponent<UILabel>();
		}

		// Falseに設定
		for ( int i = 0 ; i < (int)eGameObject.MAX ; i ++ )
		{
			// Everything starts hidden, including the background, so IsEndTutorial reads true
			// until the first StartMessage.
			m_GameObjects[i].SetActive(false);
		}
	}

	#region // Public関数
	/// <summary>
	/// チュートリアルの設定
	/// </summary>
	public void StartMessage(string i_Text)
	{
		StartMessage(i_Text, Vector3.zero, true);
	}
	/// <summary>
	/// 左右を設定する
	/// </summary>
	public void StartMessage(bool i_Right)
	{
		if (i_Right)
		{
			// Re-shows whatever text that side's label already holds, so call SetText first to
			// change it; the position resets to zero.
			StartMessage(m_Labels[(int)eLabel.TEXT_R].text, Vector3.zero, true);
		}
		else
		{
			StartMessage(m_Labels[(int)eLabel.TEXT_L].text, Vector3.zero, false);
		}
	}
	public void StartMessage(string i_Text, Vector3 i_Pos, bool i_Right)
	{
		// Only the chosen side is activated; the other side keeps whatever state it already had.
		if (i_Right)
		{
			m_GameObjects[(int)eGameObject.GINOZA_R].SetActive(true);
			m_GameObjects[(int)eGameObject.GINOZA_R].transform.localPosition = i_Pos;
			m_Labels[(int)eLabel.TEXT_R].text = i_Text;
			m_ActiveAnimationGinoza = ActiveAnimation.Play(m_GameObjects[(int)eGameObject.GINOZA_R].animation, "Battle_TutorialR_in", AnimationOrTween.Direction.Forward);
			// EventDelegate.Set replaces any earlier callback on this animation, so only
			// OnFinishedStartMessage runs when the slide-in ends.
			EventDelegate.Set(m_ActiveAnimationGinoza.onFinished, OnFinishedStartMessage);
		}
		else
		{
			m_GameObjects[(int)eGameObject.GINOZA_L].SetActive(true);
			m_GameObjects[(int)eGameObject.GINOZA_L].transform.localPosition = i_Pos;
			m_Labels[(int)eLabel.TEXT_L].text = i_Text;
			m_ActiveAnimationGinoza = ActiveAnimation.Play(m_GameObjects[(int)eGameObject.GINOZA_L].animation, "Battle_TutorialL_in", AnimationOrTween.Direction.Forward);
			EventDelegate.Set(m_ActiveAnimationGinoza.onFinished, OnFinishedStartMessage);
		}

		// 黒背景のみ始めから表示する
		m_GameObjects[(int)eGameObject.BG].SetActive(true);
	}
	/// <summary>
	/// 両サイドのテキストの変更
	/// </summary>
	/// <param name="i_Text"></param>
	public void SetText(string i_Text)
	{
		// Both labels get the same text, so whichever side is shown next displays it, including
		// through StartMessage(bool).
		m_Labels[(int)eLabel.TEXT_R].text = i_Text;
		m_Labels[(int)eLabel.TEXT_L].text = i_Text;
	}
	/// <summary>
	/// チュートリアルの終了
	/// </summary>
	public void EndMessage()
	{
		// 下に移動して、消失する
		if ( m_GameObjects[(int)eGameObject.GINOZA_R].activeSelf )
		{
			// If both sides are showing, both out animations start and m_ActiveAnimationGinoza
			// keeps only the last one; either finish runs the full cleanup.
			m_ActiveAnimationGinoza = ActiveAnimation.Play(m_GameObjects[(int)eGameObject.GINOZA_R].animation, "Battle_TutorialR_out", AnimationOrTween.Direction.Forward);
			EventDelegate.Set( m_ActiveAnimationGinoza.onFinished, OnFinishedEndMessage);
		}
		if (m_GameObjects[(int)eGameObject.GINOZA_L].activeSelf )
		{
			m_ActiveAnimationGinoza = ActiveAnimation.Play(m_GameObjects[(int)eGameObject.GINOZA_L].animation, "Battle_TutorialL_out", AnimationOrTween.Direction.Forward);
			EventDelegate.Set(m_ActiveAnimationGinoza.onFinished, OnFinishedEndMessage);
		}
	}
	/// <summary>
	/// タッチアイコンの表示
	/// </summary>
	public void DispTouchIcon( Vector3 i_Pos )
	{
		// The position is applied before the in animation starts, so the animation plays at the
		// new spot.
		m_GameObjects[(int)eGameObject.TARO].SetActive(true);
		m_GameObjects[(int)eGameObject.TARO].transform.localPosition = i_Pos;

		m_ActiveAnimationTaro = ActiveAnimation.Play( m_GameObjects[(int)eGameObject.TARO].animation, "Battle_TutorialK_in", AnimationOrTween.Direction.Forward );
		EventDelegate.Set(m_ActiveAnimationTaro.onFinished, OnFinishedInTouch);
	}
	/// <summary>
	/// タッチアイコンの表示
	/// </summary>
	public void DispTouchIconRight(Vector3 i_Pos)
	{
		m_GameObjects[(int)eGameObject.TARO_R].SetActive(true);
		m_GameObjects[(int)eGameObject.TARO_R].transform.localPosition = i_Pos;

		m_ActiveAnimationTaro = ActiveAnimation.Play(m_GameObjects[(int)eGameObject.TARO_R].animation, "Battle_TutorialK_in", AnimationOrTween.Direction.Forward);
		EventDelegate.Set(m_ActiveAnimationTaro.onFinished, OnFinishedInTouch);
	}
	/// <summary>
	/// タッチアイコンの非表示
	/// </summary>
	public void HideTouchIcon()
	{
		// When either icon's out animation finishes, OnFinishedOutTouch hides both variants.
		if (m_GameObjects[(int)eGameObject.TARO].activeSelf )
		{
			m_ActiveAnimationTaro = ActiveAnimation.Play(m_GameObjects[(int)eGameObject.TARO].animation, "Battle_TutorialK_out", AnimationOrTween.Direction.Forward);
			EventDelegate.Set(m_ActiveAnimationTaro.onFinished, OnFinishedOutTouch);
		}
		if (m_GameObjects[(int)eGameObject.TARO_R].activeSelf)
		{
			m_ActiveAnimationTaro = ActiveAnimation.Play(m_GameObjects[(int)eGameObject.TARO_R].animation, "Battle_TutorialK_out", AnimationOrTween.Direction.Forward);
			EventDelegate.Set(m_ActiveAnimationTaro.onFinished, OnFinishedOutTouch);
		}
	}
	/// <summary>
	/// 指定のターゲットのマスクの表示切替
	/// </summary>
	public void DispMask( eGameObject i_MaskObj, bool i_Active )
	{
		// Toggles any entry, not only the MaskBG children, so passing BG here also changes
		// IsEndTutorial.
		m_GameObjects[(int)i_MaskObj].SetActive(i_Active);
	}
	/// <summary>
	/// 指定のターゲットのマスクの表示切替
	/// </summary>
	public void DispMask(eGameObject i_MaskObj, bool i_Active, Vector3 i_Pos)
	{
		m_GameObjects[(int)i_MaskObj].SetActive(i_Active);
		m_GameObjects[(int)i_MaskObj].transform.localPosition = i_Pos;
	}

	public void DispResultFinishAnime(bool i_Active)
	{
		m_GameObjects[(int)eGameObject.RESULT_FINISH].SetActive(i_Active);
	}
	#endregion

	#region // Private関数
	/// <summary>
	/// MessageアニメーションのFinish
	/// </summary>
	public void OnFinishedStartMessage()
	{
	}
	/// <summary>
	///Messageアニメーションの終了
	/// </summary>
	public void OnFinishedEndMessage()
	{
		// 閉じ終わったら必要のないオブジェクトを閉じる
		for ( int i = 0 ; i < (int)eGameObject.MAX ; i ++ )
		{
			// TaroObjectはそのままに
			if (i == (int)eGameObject.TARO || i == (int)eGameObject.TARO_R)
			{
				// The tap icons are left for HideTouchIcon, so a hint can stay visible after the
				// message has closed.
				continue;
			}

			m_GameObjects[i].SetActive(false);
		}
	}
	/// <summary>
	/// タッチアイコンアニメーションのFinish
	/// </summary>
	public void OnFinishedInTouch()
	{
	}
	/// <summary>
	///タッチアイコンアニメーションの終了
	/// </summary>
	public void OnFinishedOutTouch()
	{
		// Hides both variants, whichever one played the out animation.
		m_GameObjects[(int)eGameObject.TARO].SetActive(false);
		m_GameObjects[(int)eGameObject.TARO_R].SetActive(false);
	}
	#endregion
}
