/*
 * Opens and closes a popup through named clips on an Animation that the caller supplies, together
 * with the object to show, through the write-only setters. Initialize hides the object. Open only
 * plays the open clip; the object is shown, isActive is set and OnFinishedOpen is called once the
 * clip finishes. Close hides the object and clears isActive at once, then calls OnFinishedClose
 * when its clip ends.
 */
using UnityEngine;

/// <summary>
/// ポップアップ表示処理
/// </summary>
public class PSY_PopupWindow {
	/// <summary>
	/// 表示状態
	/// </summary>
	public bool 	isActive{ get; private set; }

	/// <summary>
	/// アニメーションクラス
	/// </summary>
	private Animation		m_Anime = null;
	/// <summary>
	/// 表示アニメーション用親オブジェクト
	/// </summary>
	private GameObject		m_MainObject = null;

	/// <summary>
	/// 表示時処理
	/// </summary>
	public System.Action	OnFinishedOpen;
	/// <summary>
	/// 非表示時処理
	/// </summary>
	public System.Action	OnFinishedClose;

	/// <summary>
	/// 再生時アニメーション
	/// </summary>
	ActiveAnimation m_ActiveAnime;

	/// <summary>
	/// アニメーション設定
	/// </summary>
	public Animation Anime {
		set {
			m_Anime = value;
		}
	}

	/// <summary>
	/// メイン表示オブジェクト設定
	/// </summary>
	public GameObject MainObject {
		set {
			m_MainObject = value;
		}
	}


	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Initialize() {
		if (m_MainObject != null) {
			m_MainObject.SetActive (false);
		}
		isActive = false;
	}


	/// <summary>
	/// ポップアップ表示
	/// </summary>
	public void Open() {
		if (m_Anime != null) {
			m_ActiveAnime = ActiveAnimation.Play (m_Anime, "Evac_PopupWindowOpen",AnimationOrTween.Direction.Forward);
			// EventDelegate.Set replaces any delegate already on onFinished. Without an Animation,
			// Open does nothing and isActive stays false.
			EventDelegate.Set( m_ActiveAnime.onFinished, OnFinishedOpenAnimation );
		}
	}

	public void Close() {
	
		if (m_MainObject != null) {
			// The main object is hidden before the close clip starts, not after it finishes.
			m_MainObject.SetActive (false);
		}

		if (m_Anime != null) {
			m_ActiveAnime = ActiveAnimation.Play (m_Anime,"Evac_PopupWindowClose", AnimationOrTween.Direction.Forward);
			EventDelegate.Set( m_ActiveAnime.onFinished, OnFinishedCloseAnimation );
		}

		isActive = false;
	}

	public void OnFinishedOpenAnimation()
	{
		if (m_MainObject != null) {
			m_MainObject.SetActive (true);
		}

		isActive = true;
		if (null != OnFinishedOpen) {
			OnFinishedOpen();
		}

	}

	public void OnFinishedCloseAnimation()
	{
		// The only effect of finishing the close clip is this callback; the popup state was
		// already changed in Close.
		if (null != OnFinishedClose) {
			OnFinishedClose();
		}
	}
} 
