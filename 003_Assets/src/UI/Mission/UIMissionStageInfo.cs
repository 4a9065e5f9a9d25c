/*
 * Wraps a stage info panel. The constructor finds thirteen labels under the given root. The
 * setters write the stage name, up to five area names with their marker labels, the area stress
 * and the completion rate, greying locked entries. The game object and sprite tables are empty, so
 * those arrays have length zero and their loops do not run.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// UIミッションのステージ情報表示
/// </summary>
public class UIMissionStageInfo {
	/// <summary>
	/// ゲームオブジェクトの種類
	/// </summary>
	public enum eGameObject {
		/// <summary>
		/// MAX = 0 leaves m_GameObjects empty.
		/// </summary>
		MAX = 0,
	}

	/// <summary>
	/// ラベルの種類
	/// </summary>
	public enum eLabel {
		/// <summary>
		/// The label order here must match LabelPath entry by entry.
		/// </summary>
		AREA_STRESS = 0,
		STAGE_NAME,
		/// <summary>
		/// Area i uses AREA_NAME_1 + i and its marker AREA_NAME_S1 + i, so valid indices are 0 to
		/// 4.
		/// </summary>
		AREA_NAME_1,	// エリア名
		AREA_NAME_2,
		AREA_NAME_3,
		AREA_NAME_4,
		AREA_NAME_5,
		AREA_NAME_S1,
		AREA_NAME_S2,
		AREA_NAME_S3,
		AREA_NAME_S4,
		AREA_NAME_S5,
		RATE,	// 探索完了度
		MAX
	}

	/// <summary>
	/// スプライトの種類
	/// </summary>
	public enum eSprite {
		MAX = 0,
	}

	// ゲームオブジェクト
	private GameObject[] m_GameObjects;
	// ラベル
	private UILabel[] m_Labels;
	// スプライト
	private UISprite[] m_Sprites;

	// ゲームオブジェクトのパス
	private static readonly string[] GameObjectPath = {
	};

	// ラベルのパス
	private static readonly string[] LabelPath = {
		"AreaStressAverage/Number",
		"Info/StageName",
		"Info/Area01",
		"Info/Area02",
		"Info/Area03",
		"Info/Area04",
		"Info/Area05",
		"Info/Square01",
		"Info/Square02",
		"Info/Square03",
		"Info/Square04",
		"Info/Square05",
		"AchievementRate/Integer",
	};

	// スプライトのパス
	private static readonly string[] SpritePath = {
	};

	// 未到達エリアの文字色
	private static readonly Color LockedTextColor = new Color( 0.6f, 0.6f, 0.6f );

	/// <summary>
	/// エリアタイプ
	/// </summary>
	public UIMissionCommon.eAreaType AreaType { get; private set; }

	/// <summary>
	/// ルートオブジェクト
	/// </summary>
	public GameObject RootObject { get; private set; }

	/// <summary>
	/// アクティブ状態の設定
	/// </summary>
	public bool Active {
		get {
			return this.RootObject.activeSelf;
		}

		set {
			this.RootObject.SetActive(value);
		}
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public UIMissionStageInfo( GameObject i_RootObject ) {
		// ルートオブジェクトの保持
		this.RootObject = i_RootObject;

		// ゲームオブジェクトの初期化
		this.m_GameObjects = new GameObject[ (int)eGameObject.MAX ];
		for( int i = 0; i < (int)eGameObject.MAX; ++i ) {
			this.m_GameObjects[ i ] = ( RootObject.transform.Find( GameObjectPath[ i ] ) as Transform ).gameObject;
		}

		// ラベルの初期化
		this.m_Labels = new UILabel[ (int)eLabel.MAX ];
		for( int i = 0; i < (int)eLabel.MAX; ++i ) {
			this.m_Labels[ i ] = ( RootObject.transform.Find( LabelPath[ i ] ) as Transform ).GetComponent< UILabel >();
		}

		// スプライトの初期化
		this.m_Sprites = new UISprite[ (int)eSprite.MAX ];
		for( int i = 0; i < (int)eSprite.MAX; ++i ) {
			this.m_Sprites[ i ] = ( RootObject.transform.Find( SpritePath[ i ] ) as Transform ).GetComponent< UISprite >();
		}
	}

	/// <summary>
	/// ステージ名設定
	/// </summary>
	/// <param name="i_StageName">ステージ名</param>
	/// <param name="i_IsUnlock">解放フラグ</param>
	public void SetStageName( string i_StageName, bool i_IsUnlock ) {
		this.m_Labels[ (int)eLabel.STAGE_NAME ].text = i_StageName;
		// Locked stages use LockedTextColor, 0.6 on each channel, instead of white.
		this.m_Labels[ (int)eLabel.STAGE_NAME ].color = i_IsUnlock ? Color.white : LockedTextColor;
	}

	/// <summary>
	/// エリア名設定
	/// </summary>
	/// <param name="i_Index">エリアインデックス</param>
	/// <param name="i_AreaName">エリア名</param>
	/// <param name="i_IsUnlock">解放フラグ</param>
	public void SetAreaName( int i_Index, string i_AreaName, bool i_IsUnlock ) {
		// An empty name blanks both the name label and the marker label and leaves their colors
		// unchanged. Otherwise the marker shows a square, and both labels take white or the locked
		// gray.
		if( i_AreaName.Length == 0 ) {
			this.m_Labels[ (int)eLabel.AREA_NAME_1 + i_Index ].text = i_AreaName;
			this.m_Labels[ (int)eLabel.AREA_NAME_S1 + i_Index ].text = i_AreaName;
		}
		else {
			this.m_Labels[ (int)eLabel.AREA_NAME_1 + i_Index ].text = i_AreaName;
			this.m_Labels[ (int)eLabel.AREA_NAME_1 + i_Index ].color = i_IsUnlock ? Color.white : LockedTextColor;
			this.m_Labels[ (int)eLabel.AREA_NAME_S1 + i_Index ].text = "■";
			this.m_Labels[ (int)eLabel.AREA_NAME_S1 + i_Index ].color = i_IsUnlock ? Color.white : LockedTextColor;
		}
	}

	/// <summary>
	/// エリアのストレス設定
	/// </summary>
	/// <param name="i_AreaStress">エリアのストレス数値</param>
	public void SetAreaStress( float i_AreaStress ) {
		// Unlike the select screen, this value is not capped, so 12.34 shows "12.3".
		this.m_Labels[ (int)eLabel.AREA_STRESS ].text = i_AreaStress.ToString( "0.0" );
		this.m_Labels[ (int)eLabel.AREA_STRESS ].color = UIMissionCommon.GetAreaStressColor( i_AreaStress );
	}

	/// <summary>
	/// 探索完了度設定
	/// </summary>
	/// <param name="i_Rate">探索完了度</param>
	public void SetCompleteRate( float i_Rate ) {
		// Shown with one decimal, so 50 shows "50.0".
		this.m_Labels[ (int)eLabel.RATE ].text = i_Rate.ToString( "0.0" );
	}
}
