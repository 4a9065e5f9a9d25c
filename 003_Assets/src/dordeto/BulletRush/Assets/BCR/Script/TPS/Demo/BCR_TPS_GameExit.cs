/*
 * When the player reaches the one path node set in m_node, asks through the manager's popup
 * whether to leave the game. Yes calls ExitGame; No does nothing.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_GameExit")]
public class BCR_TPS_GameExit : MonoBehaviour {
	public GameObject			m_windowContentsAsset;	//!< 確認ウィンドウのコンテンツアセット
	public BCR_TPS_PathNode		m_node;					//!< この箇所にプレイヤーが到着したら終了確認

	private void Awake() {
	}

	private void Start() {
	       // Registered in Start, so BCR_TPS_Manager.Instance must exist by then. AskExit compares
	       // the node it is given with m_node itself.
	       BCR_TPS_Manager.Instance.AddPlayerArrivesNodeCallback( AskExit );
	}

	private void Update() {
	}

	/// <summary>
	/// 終了確認
	/// </summary>
	/// <param name="a_node">到着したノード</param>
	/// <returns>常に偽</returns>
	private bool AskExit( BCR_TPS_PathNode a_node ) {
		// Each arrival at the node creates a new instance of the contents asset for the popup.
		if( m_node == a_node ) {
			BCR_TPS_Manager manager = BCR_TPS_Manager.Instance;
			
			manager.PopupWindow(
				OBMEREX_SingletonMonoBehaviour< BCR_ParamMessageManager >.Instance.GetMessage( BCR_ParamMessageManager.Sheet.BDEMenu, "_TXT_BDR_Exit_Title" ),
				OBMEREX_SingletonMonoBehaviour< BCR_ParamMessageManager >.Instance.GetMessage( BCR_ParamMessageManager.Sheet.BDEMenu, "_TXT_BDR_Exit_Yes" ),
				OnSelectYes,
				OBMEREX_SingletonMonoBehaviour< BCR_ParamMessageManager >.Instance.GetMessage( BCR_ParamMessageManager.Sheet.BDEMenu, "_TXT_BDR_Exit_No" ),
				OnSelectNo,
				Instantiate( m_windowContentsAsset ) as GameObject
			);
		}
		// Returns false in every case, whether or not the popup was opened.
		return false;
	}
	
	/// <summary>
	/// ゲーム終了
	/// </summary>
	private void OnSelectYes() {
		BCR_TPS_Manager.Instance.ExitGame();
	}

	/// <summary>
	/// 何もしない
	/// </summary>
	private void OnSelectNo() {
	}
}
