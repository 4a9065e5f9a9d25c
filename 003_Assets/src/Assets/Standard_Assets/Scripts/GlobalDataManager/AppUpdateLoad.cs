/*
 * Shows a one-button app update dialog when the component starts. Pressing the button opens the
 * store page and shows the dialog again, so it keeps reappearing. Nothing is shown when anchor is
 * not set.
 */
using System.Collections;
using UnityEngine;

public class AppUpdateLoad : MonoBehaviour
{
    public UIAnchor anchor;
    
    /// <summary>
    /// アプリバージョンのダイアログ表示処理
    /// </summary>
    private void OpenDialog()
    {
        if (anchor != null)
        {
            DialogManager dia = GlobalDataManager.Instance.OpenDialog(anchor.transform, anchor.gameObject.layer, 1);
            dia.mainMessage.text = "アプリのバージョンアップがあります";
            dia.inputCallback = AppUpdateDialogInputCallback;
            dia.SetButtonMessage("ストアへ", 0);
        }
    }
    
    /// <summary>
    /// ライフサイクル
    /// </summary>
    void Start()
    {
        OpenDialog();
    }
    
    // ダイアログ押下時のコールバック
    IEnumerator AppUpdateDialogInputCallback(int buttonNo)
    {
        Application.OpenURL("market://details?id=com.example.app");
        OpenDialog();
        yield return null;
    }

}
