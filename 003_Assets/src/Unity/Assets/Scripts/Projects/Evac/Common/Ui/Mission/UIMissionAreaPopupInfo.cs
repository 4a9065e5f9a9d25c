/*
 * Builds and drives a popup that lists a stage's notable areas in four fixed sections: events,
 * stress warning, special stress warning and psycho-hazard zones. Initialize must run first: it
 * caches the buttons, the scroll view and four item wrappers found by path under this object.
 * Setup sorts the areas of the given stage and of all event areas into four name lists, then
 * stacks the items vertically by their text height. Update reports a click on each cached button
 * through ButtonClickHandler.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// ミッションエリア情報
/// </summary>
public class UIMissionAreaPopupInfo : Evac_PopupWindow
{
	// スクロールビューパス
	private static readonly string SCROLL_VIEW_PATH = "MainObject/ScrollBar01/HeaderScrollView";
	/// <summary>
	/// Parent of the four items, which are named PopUpCondition01 to PopUpCondition04.
	/// </summary>
	private static readonly string SCROLL_OBJECT_PATH = "MainObject/ScrollBar01/HeaderScrollView/PopUpCondition";
	
	// 通知イベント
	public event Action<eButton> ButtonClickHandler = null;	// ボタンクリックイベント
	
	/// <summary>
	/// ボタン
	/// </summary>
	public enum eButton
	{
		BG = 0,	// PopupWindow部分タップ
		MAX
	}
	/// <summary>
	/// Indexed by eButton, so it needs one path for each value below MAX.
	/// </summary>
	private static readonly string[] ButtonPath = new string[]
	{
		"MainObject/BlackBG",
	};
	
	/// <summary>
	/// プロパティ
	/// </summary>
	public GameObject RootObject
	{
		get;
		private set;
	}
	public bool IsInitialize
	{
		get;
		private set;
	}
    public Evac_PopupWindow Window
    {
        get;
        set;
    }
	public bool Active
	{
		get
		{
			// 一番上の親だけで良い
			return RootObject.activeSelf;
		}
		set
		{
			// 一番上の親だけで良い
			RootObject.SetActive(value);
		}
	}
	
	/// <summary>
	/// UI部品
	/// </summary>
	private CommonButton[] m_Buttons = null;				// ボタン

    private UIScrollView m_ScrollView = null;
	private List<UIMissionAreaPopupInfoItem> m_ScrollItemList = new List<UIMissionAreaPopupInfoItem>();
	
	/// <summary>
	/// public関数
	/// </summary>
	
	// 初期化する
	public void Initialize() {
		// A second call returns here, so the four items are not added to the list again.
		if (IsInitialize) {
			return;
		}

		IsInitialize = true;
		
		RootObject = this.gameObject;

		GlobalDataManager.ChangeLayersRecursively( this.transform, LayerMask.NameToLayer( "UI" ));

        // ボタン設定
        m_Buttons = new CommonButton[(int)eButton.MAX];
        for (int i = 0; i < (int)eButton.MAX; i++)
        {
            // A path that is not found makes Find return null, and GetComponent then throws.
            m_Buttons[i] = RootObject.transform.Find(ButtonPath[i]).GetComponent<CommonButton>();
        }

        m_ScrollView = RootObject.transform.Find( SCROLL_VIEW_PATH ).gameObject.GetComponent<UIScrollView>();
        m_ScrollView.ResetPosition();

		// スクロールリスト初期化 4個
		for (int i = 0; i < 4; i++)
		{
			// The "D2" format pads the index, so i = 0 gives the path
			// ".../PopUpCondition/PopUpCondition01".
			string l_Path = SCROLL_OBJECT_PATH + "/PopUpCondition" + (i+1).ToString( "D2" );
			GameObject l_RootObject = RootObject.transform.Find (l_Path).gameObject;
			
			UIMissionAreaPopupInfoItem l_Instance = new UIMissionAreaPopupInfoItem( l_RootObject );
			m_ScrollItemList.Add( l_Instance );
		}
    }
	
	// セットアップする
	public void Setup( StageData i_StageData ) {
		// Calls made before Initialize or with no stage change nothing.
		if (!IsInitialize ||
		    i_StageData == null) {
			return;
		}

		List<string> l_EventAreaList = new List<string>();
		List<string> l_StreeAreaList = new List<string>();
		List<string> l_SuperStreeAreaList = new List<string>();
		List<string> l_PsychoHazardAreaList = new List<string>();
		// 通常エリアでのチェック
		foreach (AreaData l_AreaData in i_StageData.GetSortedAreaList()) {
			if (UIMissionCommon.IsEventAreaType(l_AreaData.AreaType)) {
				l_EventAreaList.Add(l_AreaData.AreaName);
			}
			if (l_AreaData.AreaStress == 2) {
				l_StreeAreaList.Add(l_AreaData.AreaName);
			}

			if( l_AreaData.IsPsychoHazard ){
				l_PsychoHazardAreaList.Add( l_AreaData.AreaName );
			}else if (l_AreaData.AreaStress >= 3) {
				l_SuperStreeAreaList.Add(l_AreaData.AreaName);
			}
		}
		// イベントエリアでのチェック
		List<AreaData> l_EventAreaDataList = UIMissionCommon.GetAllEventAreaData();
		// Event areas are appended after the stage areas by the same rules, and duplicate names
		// are not removed.
		foreach (AreaData l_AreaData in l_EventAreaDataList) {
			if (UIMissionCommon.IsEventAreaType(l_AreaData.AreaType)) {
				l_EventAreaList.Add(l_AreaData.AreaName);
			}
			if (l_AreaData.AreaStress == 2) {
				l_StreeAreaList.Add(l_AreaData.AreaName);
			}

			if( l_AreaData.IsPsychoHazard ){
				l_PsychoHazardAreaList.Add( l_AreaData.AreaName );
			}else if (l_AreaData.AreaStress >= 3) {
				l_SuperStreeAreaList.Add(l_AreaData.AreaName);
			}
		}
		
		//スクロールリスト設定
		float l_PosY = m_ScrollItemList[0].RootObject.transform.localPosition.y;
		int l_Count = 0;
		foreach (UIMissionAreaPopupInfoItem l_Instance in m_ScrollItemList) {
			Vector3 l_Pos = l_Instance.RootObject.transform.localPosition;
			l_Pos.y = l_PosY;
			l_Instance.RootObject.transform.localPosition = l_Pos;

			string l_Label1 = string.Empty;
			string l_Label2 = string.Empty;
			
			if (l_Count == 0) {
				if (l_EventAreaList.Count > 0) {
					l_PosY -= 24 + 18f * l_EventAreaList.Count;
					l_Label1 = "■開催中イベント";
					foreach (string l_AreaName in l_EventAreaList) {
						l_Label2 += l_AreaName;
						l_Label2 += "\n";
					}
				}
			} else if (l_Count == 1) {
				if (l_StreeAreaList.Count > 0) {
					l_PosY -= 24 + 18f * l_StreeAreaList.Count;
					l_Label1 = "■エリアストレス上昇警報";
					foreach (string l_AreaName in l_StreeAreaList) {
						l_Label2 += l_AreaName;
						l_Label2 += "\n";
					}
				}
			} else if (l_Count == 2) {
				if (l_SuperStreeAreaList.Count > 0) {
					l_PosY -= 24 + 18f * l_SuperStreeAreaList.Count;
					l_Label1 = "■エリアストレス上昇特別警報";
					foreach (string l_AreaName in l_SuperStreeAreaList) {
						l_Label2 += l_AreaName;
						l_Label2 += "\n";
					}
				}
			}else if( l_Count == 3 ){
				if ( l_PsychoHazardAreaList.Count > 0 ){
					l_PosY -= 24 + 18f * l_PsychoHazardAreaList.Count;
					l_Label1 = "■サイコハザード発生区域";
					foreach( string l_AreaName in l_PsychoHazardAreaList ){
						l_Label2 += l_AreaName;
						l_Label2 += "\n";
					}
				}
			}
			// Every item, even an empty one, keeps a 24-unit gap below it.
			l_PosY -= 24;

			// Empty sections get empty strings, which clear any text left over from an earlier
			// Setup.
			l_Instance.SetText( l_Label1, l_Label2 );
			l_Count++;
		}
		// The scroll view is reset only after the items have been moved, so it matches the new
		// layout.
		m_ScrollView.ResetPosition();
	}
	
	// 更新する
	public void Update()
	{
		if (!IsInitialize) {
			return;
		}
		
		// ボタンイベントを通知する
		for (int i = 0; i < (int)eButton.MAX; i++) {
			if (m_Buttons[i].IsClick) {
				// The click state is reset before the handler is called, so one click is reported
				// only once.
				m_Buttons[i].ResetState();
				if (ButtonClickHandler != null) {
					ButtonClickHandler((eButton)i);
				}
			}
		}
	}
}
