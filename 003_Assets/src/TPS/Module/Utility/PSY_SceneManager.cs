using UnityEngine;

// 呼び出し方は以下の通りです。
// PSY_SceneManager.instance.ChangeScene(PSY_SceneManager.SCENE_MENU);

/// <summary>
/// シーン管理用クラス
/// </summary>
public class PSY_SceneManager : PSY_SingletonMono<PSY_SceneManager> {

	//--------------------------------------------------------------------------------
	// メンバ変数.
	//--------------------------------------------------------------------------------
	private string  m_NowScene	 = string.Empty;
	private string 	m_PrevScene	 = string.Empty;

	// シーン名の直値
	public static readonly string SCENE_MENU			= "Menu";
	public static readonly string SCENE_GAME_MENU		= "GameMenu";
	public static readonly string SCENE_ADV				= "ADV";
	public static readonly string SCENE_3DBATTLE		= "TPS";
	public static readonly string SCENE_RESULT			= "Result";
	
	//--------------------------------------------------------------------------------
	// プロパティ.
	//--------------------------------------------------------------------------------
	/// <summary>
	/// 直前のシーン名
	/// </summary>
	public string PrevScene { get { return m_PrevScene; } }

	/// <summary>
	/// ロード終了を取得。
	/// </summary>
	public bool IsAsync { 
		get { return false; } 
		set {} 
	}

	/// <summary>
	/// 非同期の場合設定
	/// </summary>
	public bool AsyncIsDone {
		set {}
	}


	//--------------------------------------------------------------------------------
	// Unity基本関数.
	//--------------------------------------------------------------------------------
	/// <summary>
	/// 更新処理.
	/// </summary>
	void Update()
	{
		UpdateAssetBundle();
		UpdateUnityPro();
	}

	/// <summary>
	/// アセットバンドル更新処理.
	/// </summary>
	private void UpdateAssetBundle()
	{
	}

	/// <summary>
	/// UnityPro更新処理.
	/// </summary>
	private void UpdateUnityPro() 
	{
	}

	/// <summary>
	/// キャッシュ中のレベルをロード処理.
	/// </summary>
	private void LoadLevelAssetBundle()
	{
	}

	//--------------------------------------------------------------------------------
	// メンバ関数.
	//--------------------------------------------------------------------------------
	/// <summary>
	/// シーン遷移.
	/// </summary>
	/// <param name="i_Name">シーン名</param>
	/// <param name="i_UseAssetBundle">アセットバンドル使用するのかどうか。trueで使用</param>
	public void ChangeScene(string i_Name, bool i_UseAssetBundle = true)
	{
		ChangeSceneDefault(i_Name);
	}

	/// <summary>
	/// シーン遷移（デフォルト）.
	/// </summary>
	/// <param name="i_Name">シーン名</param>
	private void ChangeSceneDefault(string i_Name)
	{
		m_PrevScene	= m_NowScene;
		m_NowScene	= i_Name;
		Application.LoadLevel(m_NowScene);
	}

	/// <summary>
	/// シーン遷移（UnityPro版）.
	/// </summary>
	/// <param name="i_Name">シーン名</param>
	private void ChangeSceneUnityPro(string i_Name)
	{
	}

	/// <summary>
	/// シーン遷移（AssetBundle版）.
	/// </summary>
	/// <param name="i_Name">シーン名</param>
	private void ChangeSceneAssetBundle(string i_Name)
	{
	}

	/// <summary>
	/// シーン用プレハブのロード.
	/// </summary>
	private void CacheloadPrefab()
	{
	}
}
