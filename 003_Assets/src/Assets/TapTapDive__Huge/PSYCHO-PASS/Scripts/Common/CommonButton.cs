/*
 * Tracks press, release and click state for an NGUI button and changes its look and hit area. The
 * state flags are only set through Press, Release and Click, and only ResetState clears them, so a
 * caller sets, reads and then resets them. Every public method that touches a component calls
 * InitButton first. InitButton fetches the UIButton, child UILabel, BoxCollider, UIWidget and
 * UISprite once and saves the collider size. SetEnabledButton uses that saved size through
 * SetValidCollider, zeroing the collider and greying the sprite to disable the button, and
 * restoring both to enable it.
 */
using UnityEngine;

/// <summary>
/// 共通で使用するボタンコンポーネント.
/// </summary>
public class CommonButton : MonoBehaviour
{
	//--------------------------------------------------------------------------------
	// プロパティ.
	//--------------------------------------------------------------------------------
	/// <summary>
	/// 押されている場合はtrueを返す.
	/// </summary>
	public bool IsPress
	{
		get { return m_IsPress; }
	}

	/// <summary>
	/// 押下後に離された場合はtrueを返す.
	/// </summary>
	public bool IsRelease
	{
		get { return m_IsRelease; }
	}

	/// <summary>
	/// クリックされた場合はtrueを返す.
	/// </summary>
	public bool IsClick
	{
		get { return m_IsClick; }
	}

	/// <summary>
	/// 長押しされて判定が取れた場合はtrueを返す.
	/// </summary>
	public bool IsLongPress
	{
		get { return m_IsLongPress; }
	}

	/// <summary>
	/// ボタンがアクティブ化の判定.
	/// </summary>
	/// <remarks>
	/// 使用するのが何かが判別できないので.
	/// enabled属性は使わない。(Managerで使用)
	/// </remarks>
	public bool IsValidReaction
	{
		// Reads the Behaviour.enabled flag of the UIButton component, not its isEnabled. It
		// returns false whenever m_Button is still null, for example before Start or any setter
		// has run InitButton.
		get { return (m_Button != null) ? m_Button.enabled : false; }
	}

	/// <summary>
	/// ボタンが有効化の判定.
	/// </summary>
	public bool IsEnabled
	{
		get { return (m_Button != null) ? m_Button.isEnabled : false; }
	}

	/// <summary>
	/// ボタンの有効状態を取得.
	/// </summary>
	public bool IsEnabledButton
	{
		// Both conditions must hold: NGUI's own isEnabled, which SetEnabled changes, and
		// m_IsEnabled, which only SetEnabledButton changes.
		get { return this.IsEnabled && this.m_IsEnabled; }
	}

	//--------------------------------------------------------------------------------
	// メンバ関数.
	//--------------------------------------------------------------------------------
	/// <summary>
	/// ボタンを押す.
	/// </summary>
	public void Press()
	{
		// Press and Release always leave m_IsPress and m_IsRelease opposite to each other, until
		// ResetState clears both.
		m_IsPress = true;
		m_IsRelease = false;
	}

	/// <summary>
	/// ボタンを放す.
	/// </summary>
	public void Release()
	{
		m_IsPress = false;
		m_IsRelease = true;
	}

	/// <summary>
	/// クリック判定をON.
	/// </summary>
	public void Click()
	{
		// ボタンアニメーションInput停止
		if(Singleton<GlobalDataManager>.Instance.enableInputWithStartInput(0.1f) == false)
		{
			// If GlobalDataManager refuses input for this call, made with 0.1f, the click is
			// dropped and m_IsClick keeps its previous value.
			return;
		}

		// Stays true until ResetState; a second click while it is set changes nothing.
		m_IsClick = true;
	}

	/// <summary>
	/// ステータスをリセット.
	/// </summary>
	public void ResetState()
	{
		m_IsPress = false;
		m_IsRelease = false;
		m_IsClick = false;
		m_IsLongPress = false;
	}

	/// <summary>
	/// クリック判定用のコライダーを有効にするかどうか.
	/// </summary>
	/// <param name="i_Valid">true:有効<br />false:無効</param>
	public void SetValidCollider(bool i_Valid)
	{
		// Runs before any zeroing, so the size saved in InitButton is the collider's real size and
		// not zero.
		InitButton();

		// クリック判定を無効にする場合、サイズを０に.
		if (m_Collider != null) {
			if (i_Valid) {
				m_Collider.size = new Vector3(m_ColliderSize.x, m_ColliderSize.y, m_ColliderSize.z);
			} else {
				// A zero-size BoxCollider can no longer be hit. Calling again with true copies
				// back the size saved in InitButton.
				m_Collider.size = Vector3.zero;
			}
		}
	}
	/// <summary>
	/// 有効化を設定.
	/// </summary>
	/// <remarks>
	/// SetEnabledButtonと使い分けが難しいので
	/// 現在は内部では使われていない.
	/// </remarks>
	/// <param name="i_Enabled"></param>
	public void SetEnabled( bool i_Enabled )
	{
		InitButton();

		if( m_Button != null )
		{
			m_Button.isEnabled = i_Enabled;
		}
	}

	/// <summary>
	/// ボタンの有効・無効を設定.
	/// </summary>
	/// <param name="i_Enabled"></param>
	public void SetEnabledButton( bool i_Enabled )
	{
		InitButton();

		// スプライトが存在しない場合（存在すべきではない）
		if (m_Sprite == null) {
			// With no sprite, nothing changes: the collider size, the colour and m_IsEnabled all
			// keep their old values.
			return;
		}

		// Button有効化を行う
		this.SetValidCollider(i_Enabled);

		if (i_Enabled) {
			m_Sprite.color = Color.white;
		} else {
			m_Sprite.color = Color.gray;
		}
		// Written last, after the collider and the colour, so IsEnabledButton only reports the new
		// value once the look matches.
		m_IsEnabled = i_Enabled;
	}

	/// <summary>
	/// ボタンのテキストを設定.
	/// </summary>
	/// <param name="i_Text">設定するテキスト</param>
	public void SetText(string i_Text)
	{
		InitButton();

		if (m_Label != null) {
			m_Label.text = i_Text;
		}
	}

	/// <summary>
	/// ボタンのノーマル状態のスプライト画像を変更.
	/// </summary>
	/// <param name="i_Name">スプライト名</param>
	public void SetButtonSpriteNormal(string i_Name)
	{
		InitButton();

		if (m_Button == null) {
			return;
		}

		m_Button.normalSprite = i_Name;
	}

	/// <summary>
	/// ボタンのホバオン状態のスプライト画像を変更.
	/// </summary>
	/// <param name="i_Name">スプライト名</param>
	public void SetButtonSpriteHover(string i_Name)
	{
		InitButton();

		if (m_Button == null) {
			return;
		}

		m_Button.hoverSprite = i_Name;
	}

	/// <summary>
	/// ボタンのプレス状態のスプライト画像を変更.
	/// </summary>
	/// <param name="i_Name">スプライト名</param>
	public void SetButtonSpritePressed(string i_Name)
	{
		InitButton();

		if (m_Button == null) {
			return;
		}

		m_Button.pressedSprite = i_Name;
	}

	/// <summary>
	/// ボタンのディセーブル状態のスプライト画像を変更.
	/// </summary>
	/// <param name="i_Name">スプライト名</param>
	public void SetButtonSpriteDisabled(string i_Name)
	{
		InitButton();

		if (m_Button == null) {
			return;
		}

		m_Button.disabledSprite = i_Name;
	}

	/// <summary>
	/// ボタンのTweenターゲットを設定。.
	/// </summary>
	/// <param name="i_Target">対象のオブジェクト</param>
	public void SetTweenTarget(GameObject i_Target)
	{
		InitButton();

		if (m_Button == null) {
			return;
		}

		m_Button.tweenTarget = i_Target;
	}

	/// <summary>
	/// 深度を取得・設定。 
	/// </summary>
	public int Depth
	{
		get
		{
			// The getter does not call InitButton, so it returns 0 until Start or a setter has
			// cached m_Widget.
			int depth = 0;
			if (m_Widget != null)
			{
				depth = m_Widget.depth;
			}
			return depth;
		}
		set
		{
			InitButton();

			if (m_Widget != null)
			{
				m_Widget.depth = value;
			}
		}
	}

	/// <summary>
	/// 関連コンポーネントの初期化処理.
	/// </summary>
	private void InitButton()
	{
		if (m_IsInitialized) {
			// 初期化済みは抜ける.
			return;
		}
		// Set before the lookups, so the lookups run once per component. Anything added to the
		// object afterwards is never picked up.
		m_IsInitialized = true;

		// ボタンのコンポーネントが空の場合取得.
		if (m_Button == null) {
			// Each lookup only fills a field that is still null and leaves an already cached
			// reference as it is.
			m_Button = GetComponent<UIButton>();
		}

		// ラベルのコンポーネントが空の場合取得.
		if (m_Label == null) {
			m_Label = GetComponentInChildren<UILabel>();
		}

		// コライダーのコンポーネントが空の場合取得.
		if (m_Collider == null) {
			m_Collider = GetComponent<BoxCollider>();
		}

		// ウィジットのコンポーネントが空の場合取得.
		if (m_Widget == null) {
			m_Widget = GetComponent<UIWidget>();
		}

		// スプライトのコンポーネントが空の場合取得.
		if (m_Sprite == null) {
			m_Sprite = GetComponent<UISprite>();
		}

		// ある時点のコライダのサイズを保存しておく.
		m_ColliderSize = new Vector3(m_Collider.size.x, m_Collider.size.y, m_Collider.size.z);
	}

	//--------------------------------------------------------------------------------
	// メンバ変数.
	//--------------------------------------------------------------------------------
	private bool			m_IsPress;
	private bool			m_IsRelease;
	private bool			m_IsClick;
	private bool			m_IsEnabled = true;

	private UIButton		m_Button;
	private UILabel			m_Label;
	private BoxCollider		m_Collider;
	private Vector3			m_ColliderSize;
	private UIWidget		m_Widget;
	private UISprite		m_Sprite;

	// 長押しされたかどうか.
	private bool			m_IsLongPress;
	// 初期化が実行されたかどうか.
	private bool			m_IsInitialized = false;

	//--------------------------------------------------------------------------------
	// Unity基本関数.
	//--------------------------------------------------------------------------------
	void Start()
	{
		InitButton();
	}
}
