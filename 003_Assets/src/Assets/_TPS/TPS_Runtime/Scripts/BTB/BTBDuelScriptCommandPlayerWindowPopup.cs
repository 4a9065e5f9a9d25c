/*
 * Script command that shows a popup built from a prefab given as the command's first object
 * parameter. OnStart reads title and button texts through the prefab's contents component,
 * instantiates a copy and hands it to the manager; a missing prefab or component returns without a
 * popup. OnUpdate then polls the manager for the window closing.
 */
using UnityEngine;

/// <summary>
/// TPSウインドウポップアップを行うコマンドプレイヤークラス
/// </summary>
public class BTBDuelScriptCommandPlayerWindowPopup : BCR_TPS_ScriptCommandPlayer
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public BTBDuelScriptCommandPlayerWindowPopup(BCR_TPS_Stage.Command a_command, int a_id) : base(a_command, a_id)
    {

    }

    /// <summary>
    /// 開始(基本的には1回のみ呼ばれる)
    /// </summary>
    protected override void OnStart()
    {
        GameObject popupObj = m_command.paramObjectArray[0] as GameObject;
        if (popupObj == null)
        {
            return;
        }

        BCR_TPS_UIPopupWindowContents contents = popupObj.GetComponent<BCR_TPS_UIPopupWindowContents>();
        if (contents == null)
        {
            return;
        }

        // Each text is looked up by the sheet and key fields stored on the prefab's contents
        // component.
        string title = OBMEREX_SingletonMonoBehaviour<BCR_ParamMessageManager>.Instance.GetMessage(contents.m_titleSheet, contents.m_titleKey);
        string button = OBMEREX_SingletonMonoBehaviour<BCR_ParamMessageManager>.Instance.GetMessage(contents.m_buttonSheet, contents.m_buttonKey);

        //ウインドウをポップアップさせるためにInstantiateしたPopUpWindowContents.prefabはPopupWindowが参照を握るのでコルーチン停止によるリークは発生しない
        var obj = Object.Instantiate(popupObj) as GameObject;
        // The instantiated copy, not the original prefab, is passed as the window's contents.
        BCR_TPS_Manager.Instance.PopupWindow(title, button, null, obj);
    }

    /// <summary>
    /// コマンド実行
    /// 戻り値がtrueの場合は同コマンドは終了する。
    /// 戻り値がfalseの場合は次のUpdateで続きを実行する。
    /// </summary>
    protected override bool OnUpdate(float a_dt)
    {
        // Returns false while the window is open, so the command keeps running on later updates
        // until the manager reports it closed.
        return BCR_TPS_Manager.Instance.IsCloseWindow();
    }

    /// <summary>
    /// コマンド実行を非同期で進めるコマンドかどうかを返す
    /// </summary>
    /// <returns></returns>
    protected override bool IsAsyncCommand()
    {
        return false;
    }
}
