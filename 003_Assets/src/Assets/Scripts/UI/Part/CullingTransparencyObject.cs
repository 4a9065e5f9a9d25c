/*
 * Each frame, sets a UIPanel's alpha to 1 or 0 depending on whether a tracked position lies inside
 * a rectangle. Start caches this object's local position and the first UIPanel found under
 * cullingObject. Update adds the cached position to the moving panel's position and tests the sum
 * against cullingRange.
 */
using UnityEngine;

/// <summary>
/// 画面範囲内にあるか判定し透明度を変更する処理
/// CullingObjectとだいたい同じだが、UIPanelのAlpha値しか変えない
/// </summary>
public class CullingTransparencyObject : MonoBehaviour {

    /// <summary>
    /// 移動するパネルのTransform
    /// </summary>
    public Transform panelTransform;

    /// <summary>
    /// 表示/非表示にしたいオブジェクト
    /// </summary>
    public GameObject cullingObject;

    private UIPanel panel;

    /// <summary>
    /// 範囲を設定
    /// Left, Top, Right, Bottomの順で値が入る
    /// </summary>
    public Vector4 cullingRange = Vector4.zero;


    private Vector3 localPosition = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        localPosition = transform.localPosition;

		//表示がTALLサイズの場合は処理を終了する
		if(GlobalDataManager.GetAspectType() == GlobalDataManager.ASPECTTYPE.TALL){
			// Disabling stops Update, but the rest of Start still runs and looks up the panel.
			this.enabled = false;
		}

        if (cullingObject != null)
        {
            // The panel is looked up only once, here, so assigning a new cullingObject later does
            // not change which panel is faded.
            panel = cullingObject.GetComponentInChildren<UIPanel>();
        }
        else
        {
            panel = null;
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (cullingObject == null || panel == null || panelTransform == null)
        {
            return;
        }

        //現在の位置
        Vector3 currentPosition = panelTransform.localPosition + localPosition;
        bool isDraw = true;


        // cullingRange holds left in x, top in y, right in z and bottom in w. For example, range
        // (-100, 200, 100, -200) with position (150, 0) fails the right test, so alpha becomes 0.
        if (currentPosition.x < cullingRange.x)//Left
        {
            isDraw = false;
        }

        if (currentPosition.x > cullingRange.z)//Right
        {
            isDraw = false;
        }

        if (currentPosition.y > cullingRange.y)//Top
        {
            isDraw = false;
        }

        if (currentPosition.y < cullingRange.w)//Bottom
        {
            isDraw = false;
        }

        if (isDraw == true)
        {
            panel.alpha = 1.0f;
        }
        else
        {
            panel.alpha = 0.0f;
        }
    }
}
