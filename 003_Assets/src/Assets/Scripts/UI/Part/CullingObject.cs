using UnityEngine;

/// <summary>
/// UIの表示範囲にあるかどうか判定するスクリプト
/// 高さが違うものとかは使えない
/// TALL以外でない時に使用
/// </summary>
public class CullingObject : MonoBehaviour {

    /// <summary>
    /// 移動するパネルのTransform
    /// </summary>
    public Transform panelTransform;

    /// <summary>
    /// 表示/非表示にしたいオブジェクト
    /// </summary>
    public GameObject cullingObject;

    /// <summary>
    /// 範囲を設定
    /// Left, Top, Right, Bottomの順で値が入る
    /// </summary>
    public Vector4 cullingRange = Vector4.zero;


    private Vector3 localPosition = Vector3.zero;

	// Use this for initialization
	void Start () {
        localPosition = transform.localPosition;

		//表示がTALLサイズの場合は処理を終了する
		if(GlobalDataManager.GetAspectType() == GlobalDataManager.ASPECTTYPE.TALL){
			this.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	    
        if (cullingObject == null)
        {
            return;
        }
        
        //現在の位置
        Vector3 currentPosition = panelTransform.localPosition + localPosition;
        bool isDraw = true;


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

        if( currentPosition.y < cullingRange.w )//Bottom
        {
            isDraw = false;
        }

        if (cullingObject.activeSelf != isDraw)
        {
            cullingObject.SetActive( isDraw );
        }

	}
}
