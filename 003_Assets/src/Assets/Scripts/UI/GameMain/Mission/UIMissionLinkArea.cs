/*
 * Draws the link between two area markers. The constructor finds a line sprite and a circle sprite
 * under the root. SetPosition puts the circle on the end point, then stretches and rotates the
 * line so it spans from the start point to the end point.
 */
using UnityEngine;

/// <summary>
/// エリア間同士のリンク用クラス.
/// </summary>
public class UIMissionLinkArea
{
    /// <summary>
	/// スプライト.
	/// </summary>
	public enum eSprite
	{
		/// <summary>
		/// Indexes both SpritePath and m_Sprites; SetPosition relies on 0 being the line and 1 the
		/// circle.
		/// </summary>
		LINE = 0,
		CIRCLE,
		MAX
	}

    /// <summary>
	/// スプライトパス.
	/// </summary>
	private static readonly string[] SpritePath =
		{
            "LinkLine",        // LINE.
			"LinkCircle",      // CIRCLE.
		};
    
    /// ルートオブジェクト.
    public GameObject RootObject {get; private set;}

    /// <summary>
    /// アクティブ.
    /// </summary>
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
    
    /// <summary>
    /// スプライトオブジェクト配列.
    /// </summary>
    private UISprite[] m_Sprites;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public UIMissionLinkArea( GameObject i_RootObject )
    {
        RootObject = i_RootObject;

		m_Sprites = new UISprite[(int)eSprite.MAX];
		for( int i = 0; i < (int)eSprite.MAX; ++i )
		{
			m_Sprites[i] = RootObject.transform.Find(SpritePath[i]).GetComponent<UISprite>();
		}
    }

    /// <summary>
    /// 場所の設定.
    /// </summary>
    public void SetPosition( Vector3 i_Start, Vector3 i_End )
    {
        // The line is centered on the midpoint, rotated about z by the vector's angle, and given
        // the truncated length as its width. For example, from (0,0) to (30,40) it is centered at
        // (15,20), turned about 53.13 degrees and 50 wide.
        Vector3 vec = i_End - i_Start;

        // サークルの位置.
        m_Sprites[1].gameObject.transform.localPosition = i_End;
        
        // ラインの位置、角度.
        m_Sprites[0].gameObject.transform.localPosition = ( i_End + i_Start ) * 0.5f;
        m_Sprites[0].gameObject.transform.localRotation = Quaternion.Euler( 0, 0, Mathf.Atan2( vec.y, vec.x ) * Mathf.Rad2Deg );
        // 長さの設定
        m_Sprites[0].width = (int)vec.magnitude;
    }
}
