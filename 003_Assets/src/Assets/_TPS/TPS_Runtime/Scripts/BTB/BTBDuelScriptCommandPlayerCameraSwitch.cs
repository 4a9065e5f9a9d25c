/*
 * Script command that, when started, tells the TPS manager to switch to the camera given as the
 * command's first object parameter, blending over the first float parameter. The switch happens
 * entirely in OnStart, so OnUpdate finishes on its first call and the command is not asynchronous.
 */
using UnityEngine;

/// <summary>
/// 指定されたカメラの出し入れを行うコマンドクラス
/// </summary>
public class BTBDuelScriptCommandPlayerCameraSwitch : BCR_TPS_ScriptCommandPlayer
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public BTBDuelScriptCommandPlayerCameraSwitch(BCR_TPS_Stage.Command a_command, int a_id) : base(a_command, a_id)
    {

    }

    /// <summary>
    /// 開始(基本的には1回のみ呼ばれる)
    /// </summary>
    protected override void OnStart()
    {
        var manager = BCR_TPS_Manager.Instance;

        // パラメータ展開
        Object cameraObject         = m_command.paramObjectArray[0] as Camera;
        float cameraBlendTime       = m_command.paramFloatArray[0];

        // カメラ切り替えをゲームに通知
        if (cameraObject != null)
        {
            Camera camera = m_command.paramObjectArray[0] as Camera;
            if (camera != null)
            {
                manager.SwitchCamera(camera, cameraBlendTime);
            }
        }
        else
        {
            // Reached when the first object parameter is missing or is not a Camera, since the
            // as-cast yields null; the manager then gets null with the same blend time.
            manager.SwitchCamera(null, cameraBlendTime);
        }
    }

    /// <summary>
    /// コマンド実行
    /// 戻り値がtrueの場合は同コマンドは終了する。
    /// 戻り値がfalseの場合は次のUpdateで続きを実行する。
    /// </summary>
    protected override bool OnUpdate(float a_dt)
    {
        return true;    // 1度処理したら終了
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
