using UnityEngine;

/// <summary>
/// ポップアップ情報
/// </summary>
public class OBMEREX_Popup
{
    public delegate void OnAnimFinished(OBMEREX_Popup _popup , bool _close);


    public OBMEREX_Popup(GameObject _prefab)
    {
        this.prefab = _prefab;
        this.forceClose = true;
        this.stack = true;
    }

    /// <summary>
    /// 制御者
    /// </summary>
    public OBMEREX_PopupController controller { get; set; }

  /// <summary>
  /// アニメーション終了時のコールバック
  /// </summary>
    public OnAnimFinished animFinished { get; set; }

    /// <summary>
    /// 強制終了設定
    /// </summary>
    public bool forceClose { get; set; }
 
    /// <summary>
    /// 層に重ねるか
    /// </summary>
    public bool stack { get; set; }

    /// <summary>
    /// プレファブ（プレファブは１つのみサポート）
    /// </summary>
    public GameObject prefab { get; private set; }


    /// <summary>
    /// 解放
    /// </summary>
    public void Clear()
    {
        prefab = null;
        animFinished = null;
        controller = null;
    }
}
