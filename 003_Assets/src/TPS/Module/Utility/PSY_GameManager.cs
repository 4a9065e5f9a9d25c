using UnityEngine;

/// <summary>
/// データを取り扱うNGUI用のバトル進行管理クラス.
/// </summary>
/// <remarks>
/// Singletonパターンで実装.
/// </remarks>
public class PSY_GameManager : PSY_SingletonMono<PSY_GameManager> {

	/// <summary>
	/// 内部データ.
	/// </summary>
	[SerializeField] private PSY_InGameData	m_inGameData;					// バトル進行状態

	//--------------------------------------------------------------------------------
	// プロパティ.
	//--------------------------------------------------------------------------------
	public PSY_InGameData InGameData { get { return m_inGameData; } }

	//--------------------------------------------------------------------------------
	// Unity基本関数.
	//--------------------------------------------------------------------------------
	/// <summary>
	/// スタート関数.
	/// </summary>
	/// <remarks>
	/// バトル進行状態のデータが無い場合は生成する.
	/// </remarks>
	public void Start()
	{
		if(m_inGameData == null) {
			m_inGameData = new PSY_InGameData();
		}
	}
}
