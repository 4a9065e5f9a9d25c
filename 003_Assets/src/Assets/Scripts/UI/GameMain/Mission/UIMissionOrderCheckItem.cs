/*
 * Wraps one condition row. The constructor binds the number label, the contents label and the
 * completion mark under the row's root. Setup fills them and records whether the condition is
 * complete. GetHeight returns the row height that UIMissionOrderCheck uses for stacking, so it is
 * only meaningful after Setup.
 */
using UnityEngine;

/// <summary>
/// 条件チェック用項目クラス.
/// </summary>
public class UIMissionOrderCheckItem
{
    #region Properties
    /// ルートオブジェクト.
    public GameObject RootObject { get; private set; }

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

    /// 完了済みかどうか.
    public bool IsComplete{ get; set; }

    /// テキスト.
    public enum eLabel
    {
        LABEL_1 = 0,
        LABEL_2 = 1,
        MAX,
    }

    /// スプライト.
    public enum eSprite
    {
        COMPLETE = 0,
        MAX
    }

    //----------------------------------------
    // 定数.
    //----------------------------------------

    /// ラベルパス.
    private static readonly string[] LabelPath =
	{
		"PopUpCondition01/ConditionNumber",		// LABEL_1.
		"PopUpCondition01/ConditionsContents",	// LABEL_2.
	};

    /// スプライトパス
	private static readonly string[] SpritePath =
	{
		"CompleteMark_01/CompleteMark",				// COMPLETE
	};
    #endregion

    #region Variables
    /// ラベル.
    private UILabel[] m_Labels;
    /// スプライト.
    private UISprite[] m_Sprites;
    #endregion

    #region Functions
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public UIMissionOrderCheckItem( GameObject i_RootObject )
    {
        RootObject = i_RootObject;  // PopUpCondition.

        m_Labels = new UILabel[(int)eLabel.MAX];
        for( int i = 0; i < (int)eLabel.MAX; ++i )
        {
            m_Labels[i] = RootObject.transform.Find(LabelPath[i]).GetComponent<UILabel>();
        }
        m_Sprites = new UISprite[(int)eSprite.MAX];
        for (int i = 0; i < (int)eSprite.MAX; ++i)
        {
            m_Sprites[i] = RootObject.transform.Find(SpritePath[i]).GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// セットアップ.
    /// </summary>
    public void Setup( string i_Text1, string i_Text2, bool i_IsComplete )
    {
        this.IsComplete = i_IsComplete;
        // A completed condition is grayed out and shows the mark; an open one is white with the
        // mark hidden.
        Color color = i_IsComplete == true ? Color.gray : Color.white;

        m_Labels[0].text = i_Text1;
        m_Labels[1].text = i_Text2;

        m_Labels[0].color = color;
        m_Labels[1].color = color;

        m_Sprites[0].gameObject.SetActive( i_IsComplete );

        if ( i_IsComplete == true )
        {
            Vector3 pos = m_Sprites[0].gameObject.transform.localPosition;
            // The mark goes 12 units below the bottom of the contents label: a label at y -20 with
            // height 60 puts the mark at -92.
            pos.y = m_Labels[1].gameObject.transform.localPosition.y - m_Labels[1].localSize.y - 12.0f;
            m_Sprites[0].gameObject.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// 高さ(完了時)取得.
    /// </summary>
    public float GetHeight()
    {
        // IsComplete is whatever the last Setup set; a 60-high contents label gives 130 here and
        // 98 below.
        if ( IsComplete == true )
        {
            // n行分＋上下マージン(38)＋完了(32)
            return m_Labels[1].localSize.y + 38.0f + 32.0f;
        }

        // n行分＋上下マージン(38)
        return m_Labels[1].localSize.y + 38.0f;
    }
    #endregion
}
