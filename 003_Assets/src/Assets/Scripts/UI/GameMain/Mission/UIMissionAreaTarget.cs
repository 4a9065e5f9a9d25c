/*
 * Wraps one area marker on the mission map. The constructor looks up the icon, the ring, a fixed
 * set of mesh renderers and the icon's Animation under a given root, and builds a
 * UIMissionAreaSituation panel from a second object. Setup then places the marker, stores the
 * area's id, type and lock state, tints every renderer from the area's stress value, and fills the
 * situation panel with the area's name, stress and clear conditions. The Active property shows or
 * hides the marker and its panel together. The constructor needs the full child hierarchy to be
 * present.
 */
using UnityEngine;

/// <summary>
/// エリア対象クラス.
/// </summary>
public class UIMissionAreaTarget
{
    #region Properties

	//----------------------------------------
	// 列挙型.
	//----------------------------------------

	/// <summary>
	/// メッシュレンダラー.
	/// </summary>
	public enum eMeshRenderer
	{
		/// <summary>
		/// Each value indexes both MeshRendererPath and m_MeshRenderers, so this order must match
		/// the path array; MAX (12) is the count used to size and fill the renderer array.
		/// </summary>
		BOX = 0,
		BALL_1,
		BALL_2,
		BALL_3,
		RING1,
		RING2,
		RING3,
		RING4,
		RING5,
		RING6,
		RING7,
		WAVE,
		MAX
	}

	//----------------------------------------
	// 定数.
	//----------------------------------------

	/// アイコンオブジェクトパス.
	private static readonly string ICON_OBJECT_PATH = "AreaSelect";
	/// リングオブジェクトパス.
	private static readonly string RING_OBJECT_PATH = "AreaSelect_Ring";
    /// メッシュレンダラーパス.
	private static readonly string[] MeshRendererPath =
	{
		"AreaSelect/area_select/obj_box",					// BOX
		"AreaSelect/area_select/group_ball/obj_ball01",		// BALL_1
		"AreaSelect/area_select/group_ball/obj_ball02",		// BALL_2
		"AreaSelect/area_select/group_ball/obj_ball03",		// BALL_3
		"AreaSelect/area_select/group_ring/obj_ring01",		// RING1
		"AreaSelect/area_select/group_ring/obj_ring02",		// RING2
		"AreaSelect/area_select/group_ring/obj_ring03",		// RING3
		"AreaSelect/area_select/group_ring/obj_ring04",		// RING4
		"AreaSelect/area_select/group_ring/obj_ring05",		// RING5
		"AreaSelect/area_select/group_ring/obj_ring06",		// RING6
		"AreaSelect/area_select/group_ring/obj_ring07",		// RING7
		"AreaSelect_Ring/area_select/obj_wave",		// WAVE
	};

    /// エリア種別.
    public UIMissionCommon.eAreaType AreaType { get; set; }
	/// IDコード.
    public int AreaId { get; set; }
    /// ルートオブジェクト
    public GameObject RootObject {get; private set;}
    /// アイコンオブジェクト.
    public GameObject IconObject {get; private set;}
    /// リングオブジェクト.
    public GameObject RingObject {get; private set;}
    /// エリア状態.
    public UIMissionAreaSituation UISituation {get; private set;}
    /// 解放されているかどうか.
    public bool IsUnlocked { get; set; }
    /// 選択可能かどうか.
    public bool IsSelectable { get; set; }

    /// 可視化
    public bool Active
    {
        // Reports only the root's own active flag; the situation panel's state is not consulted.
        get
        {
            return RootObject.activeSelf;
        }
        set
        {
            RootObject.SetActive( value );
            // Keeps the situation panel's visibility in step with the marker whenever the marker
            // is shown or hidden.
            if ( UISituation != null )
            {
                UISituation.Active = value;
            }
        }
    }

    /// リングの可視化
    public bool ActiveRing
    {
        get
        {
            return RingObject.activeSelf;
        }
        set
        {
            RingObject.SetActive( value );
        }
    }
    #endregion

    #region Variables
    /// メッシュレンダラー.
    private MeshRenderer[] m_MeshRenderers;
    /// アニメーション.
    private Animation m_Animation;
    #endregion
    
    #region Functions
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public UIMissionAreaTarget(GameObject i_RootObject, GameObject i_UISituationObject)
    {
        RootObject = i_RootObject;
        // The icon, the ring and every entry in MeshRendererPath must exist under the root,
        // because Transform.Find returns null for a missing child and the chained access would
        // then throw.
        IconObject = RootObject.transform.Find(ICON_OBJECT_PATH).gameObject;
        RingObject = RootObject.transform.Find(RING_OBJECT_PATH).gameObject;

        m_MeshRenderers = new MeshRenderer[(int)eMeshRenderer.MAX];
        for( int i = 0; i < (int)eMeshRenderer.MAX; ++i )
        {
            m_MeshRenderers[i] = RootObject.transform.Find(MeshRendererPath[i]).GetComponent<MeshRenderer>();
        }
        
        // The icon may have no Animation component; PlayAnimation and StopAnimation check for
        // null, so in that case they simply do nothing.
        m_Animation = IconObject.GetComponent<Animation>();

        UISituation = new UIMissionAreaSituation(i_UISituationObject);
	}

    /// <summary>
	/// 初期設定.
	/// </summary>
	public void Setup( AreaData i_AreaData, UIMissionCommon.eAreaType i_Type, Vector3 i_Position, bool i_IsSelectable )
    {
        // Rotation and scale are reset to identity and one, so only the given position comes from
        // the caller.
        RootObject.transform.localPosition = i_Position;
        RootObject.transform.localRotation = Quaternion.identity;
        RootObject.transform.localScale = Vector3.one;

        AreaType = i_Type;
        IsUnlocked = i_AreaData.IsUnlocked;
        IsSelectable = i_IsSelectable;
        AreaId = i_AreaData.AreaId;

        Color color;
        if ( IsUnlocked )
        {
            // The stress value is clamped to 0..5 and truncated, so a stress of 3.6 picks
            // AreaStressColor[3].
            color = UIMissionCommon.GetAreaStressColor( i_AreaData.AreaStress );
            if ( i_IsSelectable == false )
            {
                // 選択できない場合は色を暗くする.
                color.r *= 0.5f;
                color.g *= 0.5f;
                color.b *= 0.5f;
            }
            // The box renderer (index 0) is shown only for selectable, unlocked areas; on the
            // locked branch its enabled state is left as it was.
            m_MeshRenderers[0].enabled = i_IsSelectable;
        }
        else
        {
            // Locked areas ignore both stress and selectability and are drawn gray.
            color = Color.gray;
        }
        SetColor(color);

        // Vector3 is a value type, so the panel gets a copy of the marker's position; moving the
        // marker later does not move the panel.
        Vector3 situationPos = RootObject.transform.localPosition;
        UISituation.RootObject.transform.localPosition = situationPos;
        UISituation.RootObject.transform.localRotation = Quaternion.identity;
        UISituation.RootObject.transform.localScale = Vector3.one;

        UISituation.SetAreaType( i_Type );
        UISituation.SetAreaName( i_AreaData.AreaName);
        UISituation.SetAreaStress( i_AreaData.AreaStress );
        
        // 通常エリア以外で必要条件が１つもない場合は、条件画像を出さない.
        bool isSetClearSituation = true;
        // Only a non-NORMAL area can hide the condition marks, and only when all three required
        // counts are zero; a NORMAL area always shows them.
        if ( i_Type != UIMissionCommon.eAreaType.NORMAL &&
            i_AreaData.RequiredFail == 0 &&
            i_AreaData.RequiredNormalClear == 0 &&
            i_AreaData.RequiredBestClear == 0 )
        {
            isSetClearSituation = false;
        }

        UISituation.SetEventClearSituationActive( isSetClearSituation );
        if ( isSetClearSituation )
        {
            // A mark counts as achieved once its count reaches the requirement; for example,
            // RequiredNormalClear 2 with NormalClearNum 2 gives true.
            UISituation.SetClearSituation( UIMissionCommon.eClearSituation.FAIL, (i_AreaData.FailNum >= i_AreaData.RequiredFail) );
            UISituation.SetClearSituation( UIMissionCommon.eClearSituation.NORMAL, (i_AreaData.NormalClearNum >= i_AreaData.RequiredNormalClear) );
            UISituation.SetClearSituation( UIMissionCommon.eClearSituation.BEST, (i_AreaData.BestClearNum >= i_AreaData.RequiredBestClear) );
        }
    }
	
	/// <summary>
	/// 色の設定.
	/// </summary>
	public void SetColor( Color i_Color )
    {
        Color color = i_Color;
		// Tints all twelve renderers, including WAVE under the ring object. Renderer.material
		// gives each renderer its own material instance, so other objects using the same asset
		// keep their color.
		for ( int i = 0; i < (int)eMeshRenderer.MAX; ++i )
		{
			m_MeshRenderers[i].material.color = color;
		}
    }

    /// <summary>
	/// アニメーション再生.
	/// </summary>
	public void PlayAnimation()
    {
        if ( m_Animation != null )
		{
            m_Animation.Play();
		}
    }

    /// <summary>
	/// アニメーション停止.
	/// </summary>
	public void StopAnimation()
    {
        if ( m_Animation != null )
		{
            m_Animation.Stop();
		}
    }
    #endregion
}
