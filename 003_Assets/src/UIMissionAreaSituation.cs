/*
 * Drives one mission area panel that has a normal-area variant and an event-area variant. The
 * constructor resolves child objects, labels and sprites by path and stores each at the index of
 * its enum value, so the path arrays must keep the same order as eGameObject, eLabel and eSprite.
 * SetAreaType shows one variant and records the type. The other setters read that type to decide
 * which variant's widgets to change, so SetAreaType should be called before them.
 */
using UnityEngine;

public class UIMissionAreaSituation
{
    //======================================================================
    // enum.
    public enum eGameObject
    {
        NORMAL_AREA,
        EVENT_AREA,
        EVENT_AREA_CLEAR_LINE,
        EVENT_AREA_CLEAR_FRAME,

        MAX,
    }

    public enum eLabel
    {
        AREA_STRESS,
        AREA_NAME,
        EVENT_AREA_NAME,

        MAX,
    }

    public enum eSprite
    {
        CLEAR_SITUATION_FAIL,
        CLEAR_SITUATION_NORMAL,
        CLEAR_SITUATION_BEST,

        EVENT_CLEAR_SITUATION_FAIL,
        EVENT_CLEAR_SITUATION_NORMAL,
        EVENT_CLEAR_SITUATION_BEST,

        MAX,
    }


    //======================================================================
    // menber variables.
    private GameObject[] m_GameObjects = null;
    private UILabel[] m_Labels = null;
    private UISprite[] m_Sprites = null;

    private static readonly string[] GameObjectPath =
    {
        "UINomalArea",
        "UIEventArea",
        "UIEventArea/ClearSituationLine",
        "UIEventArea/ClearSituationFrame02",
    };

    private static readonly string[] LabelPath =
    {
        "UINomalArea/StressNumber",
        "UINomalArea/AreaName",
        "UIEventArea/AreaName",
    };

    private static readonly string[] SpritePath =
    {
        "UINomalArea/ClearSituationLine/ClearSituationFail",
        "UINomalArea/ClearSituationLine/ClearSituationNormal",
        "UINomalArea/ClearSituationLine/ClearSituationBest",

        "UIEventArea/ClearSituationLine/ClearSituationFail",
        "UIEventArea/ClearSituationLine/ClearSituationNormal",
        "UIEventArea/ClearSituationLine/ClearSituationBest",
    };

    /// <summary>
    /// Indexed by the clear flag from SetClearSituation: 0 is the off sprite, and 1 to 3 follow the
    /// Fail, Normal and Best order.
    /// </summary>
    private static readonly string[] ClearSituationSpriteName =
    {
        "ClearSituationOff@sprite", "ClearSituationFail@sprite",  "ClearSituationNormal@sprite",  "ClearSituationBest@sprite",
    };

    //======================================================================
    // methods.
    public UIMissionAreaSituation( GameObject i_RootObject )
    {
        this.RootObject = i_RootObject;

        this.m_GameObjects = new GameObject[(int)eGameObject.MAX];
        for ( int index = 0; index < (int)eGameObject.MAX; ++index )
        {
            // Transform.Find returns null for a missing path, so a root that lacks any of these
            // children makes the constructor throw a NullReferenceException.
            this.m_GameObjects[index] = this.RootObject.transform.Find( GameObjectPath[index] ).gameObject;
        }

        this.m_Labels = new UILabel[(int)eLabel.MAX];
        for ( int index = 0; index < (int)eLabel.MAX; ++index )
        {
            this.m_Labels[index] = this.RootObject.transform.Find( LabelPath[index] ).GetComponent<UILabel>();
        }

        this.m_Sprites = new UISprite[(int)eSprite.MAX];
        for ( int index = 0; index < (int)eSprite.MAX; ++index )
        {
            this.m_Sprites[index] = this.RootObject.transform.Find( SpritePath[index] ).GetComponent<UISprite>();
        }

        return;
    }

    public UIMissionCommon.eAreaType AreaType
    {
        get;
        private set;
    }

    public GameObject RootObject
    {
        get;
        private set;
    }

    /// <summary>
    /// Toggles the root object itself, whichever variant is currently shown.
    /// </summary>
    public bool Active
    {
        get { return this.RootObject.activeSelf; }
        set { this.RootObject.SetActive( value ); }
    }

    public void SetAreaType( UIMissionCommon.eAreaType i_AreaType )
    {
        this.AreaType = i_AreaType;

        // Any type other than NORMAL shows the event variant and hides the normal one.
        this.m_GameObjects[(int)eGameObject.NORMAL_AREA].SetActive( i_AreaType == UIMissionCommon.eAreaType.NORMAL );
        this.m_GameObjects[(int)eGameObject.EVENT_AREA].SetActive( i_AreaType != UIMissionCommon.eAreaType.NORMAL );

        return;
    }

    public void SetAreaName( string i_AreaName )
    {
        if ( this.AreaType == UIMissionCommon.eAreaType.NORMAL )
        {
            // 通常エリア:通常エリア名.
            this.m_Labels[(int)eLabel.AREA_NAME].text = i_AreaName;
        }
        else
        {
            this.m_Labels[(int)eLabel.EVENT_AREA_NAME].text = i_AreaName;
        }

        return;
    }

    public void SetAreaStress( int i_AreaStress )
    {
        // Event areas show no stress number, so the call is ignored for them.
        if ( this.AreaType != UIMissionCommon.eAreaType.NORMAL )
        {
            return;
        }

        // 通常エリア:残りストレス数.
        this.m_Labels[(int)eLabel.AREA_STRESS].text  = i_AreaStress.ToString();
        this.m_Labels[(int)eLabel.AREA_STRESS].color = UIMissionCommon.GetAreaStressColor( i_AreaStress );

        return;
    }

    /// <summary>
    /// Only event areas have their clear line and frame toggled; for normal areas the call does
    /// nothing.
    /// </summary>
    public void SetEventClearSituationActive( bool i_Active )
    {
        if ( this.AreaType == UIMissionCommon.eAreaType.NORMAL )
        {
            return;
        }

        this.m_GameObjects[(int)eGameObject.EVENT_AREA_CLEAR_LINE].SetActive( i_Active );
        this.m_GameObjects[(int)eGameObject.EVENT_AREA_CLEAR_FRAME].SetActive( i_Active );

        return;
    }

    public void SetClearSituation( UIMissionCommon.eClearSituation i_ClearSituation, bool i_IsClear )
    {
        int clear_flag = 0;

        if ( i_IsClear )
        {
            // The flag picks the sprite name: a situation that is not cleared gives 0 (off), and a
            // cleared one gives its value plus 1. A cleared situation with value 1 gives flag 2,
            // so "ClearSituationNormal@sprite" goes on sprite CLEAR_SITUATION_FAIL + 1, the
            // CLEAR_SITUATION_NORMAL slot. The situation value must be 0 to 2 to stay within the
            // three sprites of each variant.
            clear_flag = (int)i_ClearSituation + 1;
        }

        if ( this.AreaType == UIMissionCommon.eAreaType.NORMAL )
        {
            this.m_Sprites[(int)eSprite.CLEAR_SITUATION_FAIL + (int)i_ClearSituation].spriteName = ClearSituationSpriteName[clear_flag];
        }
        else
        {
            this.m_Sprites[(int)eSprite.EVENT_CLEAR_SITUATION_FAIL + (int)i_ClearSituation].spriteName = ClearSituationSpriteName[clear_flag];
        }

        return;
    
    }
}
