/*
 * Shows a popup listing a mission's order conditions in a scroll view. Initialize must run first:
 * it binds the background button and the scroll view, and Setup and Update return early until it
 * has. Setup takes the condition row already in the scene as a template, clones it until there is
 * one row per condition, hides the extra rows, fills each row, and stacks the rows downward by
 * their heights. Update polls the background button each frame and reports clicks through
 * ButtonClickHandler.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 条件チェック用クラス.
/// </summary>
public class UIMissionOrderCheck : Evac_PopupWindow
{
    #region Properties
    /// <summary>
    /// ボタン.
    /// </summary>
    public enum eButton
    {
        BG = 0,  // ウィンドウ枠.
        MAX
    }

    /// ボタンクリックハンドラ.
    public event System.Action<eButton> ButtonClickHandler;

    /// ルートオブジェクト.
    public GameObject RootObject { get; private set; }

    /// 初期化済みかどうか.
    public bool IsInitialize { get; private set; }

    /// ウィンドウ.
    public Evac_PopupWindow Window { get; set; }

    /// 表示しているかどうか.
    public bool Active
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

    //----------------------------------------
    // 定数.
    //----------------------------------------

    /// スクロールビューパス.
    private static readonly string SCROLL_VIEW_PATH = "MainObject/ScrollBar01/HeaderScrollView";
    /// スクロールビューアイテムパス.
    private static readonly string SCROLL_OBJECT_PATH = "MainObject/ScrollBar01/HeaderScrollView/PopUpCondition";
    
    /// ボタンパス.
	private static readonly string[] ButtonPath =
	{
		"CommonBlackBG",				// BG.
	};
    #endregion

    #region Variables
    /// ボタン
    private CommonButton[] m_Buttons;
    /// スクロールビュー.
    private UIScrollView m_ScrollView;
    /// 条件項目リスト.
    private List< UIMissionOrderCheckItem > m_ScrollItemList = new List<UIMissionOrderCheckItem>();
    #endregion

    #region Functions
    /// <summary>
    /// 初期化.
    /// </summary>
    public void Initialize()
    {
        if ( IsInitialize )
        {
            return;
        }
        IsInitialize = true;

        // The popup's own GameObject becomes the root, so every path constant is relative to this
        // component's object.
        RootObject = this.gameObject;

        m_Buttons = new CommonButton[(int)eButton.MAX];
        for( int i = 0; i < (int)eButton.MAX; ++i )
        {
            m_Buttons[i] = RootObject.transform.Find(ButtonPath[i]).GetComponent<CommonButton>();
        }
        
        m_ScrollView = RootObject.transform.Find(SCROLL_VIEW_PATH).gameObject.GetComponent<UIScrollView>();
        m_ScrollView.ResetPosition();
    }

    /// <summary>
    /// 表示設定.
    /// </summary>
    public void Setup( MissionData i_MissionData )
    {
        if ( IsInitialize == false || i_MissionData == null )
        {
            return;
        }
        
        // スクロールアイテムの初期化.
        if ( m_ScrollItemList.Count == 0 )
        {
            // On the first Setup the row already in the scene becomes item 0 and gets "_0"
            // appended to its name; later calls skip this block, so the suffix is added only once.
            GameObject go = RootObject.transform.Find(SCROLL_OBJECT_PATH).gameObject;
            go.name += string.Format("_{0}", 0);
            UIMissionOrderCheckItem item = new UIMissionOrderCheckItem( go );
            m_ScrollItemList.Add( item );
        }
        foreach(UIMissionOrderCheckItem item in m_ScrollItemList)
        {
            // All rows are hidden first, so rows left over from a mission with more conditions
            // stay hidden.
            item.Active = false;
        }

        for ( int i = 0; i < i_MissionData.MissionOrder.Count; ++i )
        {
            // Rows are only ever added, never removed; with three conditions and one row, clones
            // are made for i = 1 and 2 and the list grows to three.
            if ( m_ScrollItemList.Count < i + 1 )
            {
                GameObject go = m_ScrollItemList[0].RootObject;
                // Each clone copies row 0 and its local transform under the same parent; its final
                // y is set by the layout loop below.
                GameObject insObj = GameObject.Instantiate(go) as GameObject;
                insObj.transform.parent = go.transform.parent;
                insObj.transform.localPosition = go.transform.localPosition;
                insObj.transform.localRotation = go.transform.localRotation;
                insObj.transform.localScale = go.transform.localScale;
                insObj.name += string.Format("_{0}", i);
                UIMissionOrderCheckItem item = new UIMissionOrderCheckItem( insObj );
                m_ScrollItemList.Add( item );
            }
            m_ScrollItemList[i].Active = true;
        }
        m_ScrollView.ResetPosition();

        //----------------------------------------

        Vector3 pos = m_ScrollItemList[0].RootObject.transform.localPosition;
        // Rows stack downward from row 0's y. If row 0 sits at y 0 with height 98, row 1 goes to
        // -98. Each height is read after that row's Setup, so a completed row takes 32 more.
        float olPosY = pos.y;
        int count = 0;
        foreach( MissionOrdere order in i_MissionData.MissionOrder )
        {
            UIMissionOrderCheckItem item = m_ScrollItemList[count];
            // The heading is a fixed prefix plus the 1-based position in two digits, so the first
            // condition shows 01.
            item.Setup( "■条件" + (count + 1).ToString("D2"), order.OrderStr, order.IsClear );
            
            pos = item.RootObject.transform.localPosition;
            pos.y = olPosY;
            item.RootObject.transform.localPosition = pos;
            olPosY -= item.GetHeight();
            count++;
        }
    }

    /// <summary>
    /// 更新.
    /// </summary>
    public void Update()
    {
        if ( IsInitialize == false )
        {
            return;
        }

        // ResetState clears the press before the handler runs, so one press fires the handler
        // once, with the button's enum value.
        for( int i = 0; i < (int)eButton.MAX; ++i )
        {
            // ボタン
            if ( m_Buttons[i].IsClick == true )
            {
                // ボタン押下状態リセット
                m_Buttons[i].ResetState();
                if ( ButtonClickHandler != null )
                {
                    ButtonClickHandler( (eButton)i );
                }
            }
        }
    }
    #endregion
}
