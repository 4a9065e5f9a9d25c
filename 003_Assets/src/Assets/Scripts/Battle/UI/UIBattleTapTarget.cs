/*
 * Wraps one tap-target marker: a root object whose Serchring child holds an Animation with open
 * and close clips. The constructor turns off automatic playback and parks the root at (5000, 5000,
 * 0). PlayOpenAnimation and PlayCloseAnimation use two flags so that repeating a request does not
 * restart its clip. UIActive toggles the root and, when hiding it, records which clip was playing
 * so that showing it again can replay that clip.
 */
using UnityEngine;
using LibJson = LitJson;


public class UIBattleTapTarget
{
	public enum eAnimation
	{
		SERCHING = 0,		// サーチリングのアニメーション

		MAX
	}

	private static readonly string[] AnimationPath = {
		"Serchring"
	};

	// アニメーション
	private UnityEngine.Animation[] m_Animations;

	// ターゲット（敵）
	private BCR_TPS_Enemy m_Enemy;

	// アニメーション状態
	private bool m_IsOpenAnimation;
	private bool m_IsCloseAnimation;

	// アクティブ状態
	private bool m_IsActive;

	// 再開するアニメーション名
	private string m_RestartAnimation;

	// ダミーコンストラクタ
	private UIBattleTapTarget() {}

	// ルートとなるオブジェクトを受けとる
	public UIBattleTapTarget( UnityEngine.GameObject i_RootObject )
	{
		// 表示非表示切り替え時などに使用する
		this.RootObject = i_RootObject;

		// アニメーションのオブジェクト受け取り
		m_Animations = new UnityEngine.Animation[(int)eAnimation.MAX];
		for ( int i = 0 ; i < (int)eAnimation.MAX; i++ )
		{
			m_Animations[i] = this.RootObject.transform.Find(AnimationPath[i]).animation;
			// Clips start only through PlayOpenAnimation and PlayCloseAnimation, not when the
			// object becomes active.
			m_Animations[i].playAutomatically = false;
		}

		// 初期化
		this.Position		= new Vector3( 5000.0f, 5000.0f, 0.0f );

		m_IsOpenAnimation	= false;
		m_IsCloseAnimation	= false;
	}

	// Root Object
	public GameObject RootObject
	{
		get; private set;
	}

	// Position
	public Vector3 Position
	{
		get{ return this.RootObject.transform.position; }
		set{ this.RootObject.transform.position = value; }
	}

	// SetActive
	// これを間違えて直接呼ぶとアニメーションを推移してしまうので
	// アクティブ判定を直接RootObject.SetActiveで行うと間違いが起きる
	public bool UIActive
	{
		get{ return this.RootObject.activeInHierarchy; }
		set{
			// The bookkeeping runs only when the value really changes against m_IsActive, but the
			// root's SetActive below runs on every assignment.
			if ( m_IsActive != value)
			{
				if ( value )
				{
					if ( m_RestartAnimation == "Battle_TapTarget_op")
					{
						// Clearing the flag first lets PlayOpenAnimation pass its guard and play
						// the open clip again.
						m_IsOpenAnimation = false;
						this.PlayOpenAnimation();
					}
					else if ( m_RestartAnimation == "Battle_TapTarget_cl")
					{
						this.PlayCloseAnimation();
					}
					m_RestartAnimation = string.Empty;
				}
				else
				{
					if( m_Animations[0].IsPlaying("Battle_TapTarget_op") )
					{
						m_RestartAnimation = "Battle_TapTarget_op";
					}
					else if( m_Animations[0].IsPlaying("Battle_TapTarget_cl") )
					{
						m_RestartAnimation = "Battle_TapTarget_cl";
					}
					else
					{
						m_RestartAnimation = string.Empty;
					}
				}
				m_IsActive = value;
			}
			this.RootObject.SetActive(value);
		}
	}

	// ターゲット（敵）
	public BCR_TPS_Enemy Enemy
	{
		get{ return this.m_Enemy; }
		set{ this.m_Enemy = value; }
	}

	/// <summary>
	/// オープンアニメーション再生
	/// </summary>
	public void PlayOpenAnimation()
	{
		// Repeated calls are ignored until PlayCloseAnimation clears the flag.
		if ( m_IsOpenAnimation == true )	{ return; }

		m_Animations[0].Play("Battle_TapTarget_op");

		m_IsOpenAnimation	= true;
		m_IsCloseAnimation	= false;
	}

	/// <summary>
	/// クローズアニメーション再生
	/// </summary>
	public void PlayCloseAnimation()
	{
		if( m_IsCloseAnimation == true )	{ return; }
		
		m_IsOpenAnimation	= false;
		m_IsCloseAnimation	= true;

		m_Animations[0].Play("Battle_TapTarget_cl");
	}

	/// <summary>
	/// クローズアニメーション再生中か？
	/// </summary>
	public bool IsPlayingCloseAnimation()
	{
		// Returns true only while the close clip, as the last request, is still playing; after an
		// open request it turns false at once.
		if ( !m_IsCloseAnimation )	{ return	false; }
		
		return	m_Animations[0].IsPlaying("Battle_TapTarget_cl");
	}
}
