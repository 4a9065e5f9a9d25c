/*
 * Script command that, when started, asks the manager's player to play the animation named by the
 * command's first string parameter. It is flagged as asynchronous and its OnUpdate finishes on the
 * first call, so the command does not wait for the animation to end.
 */
using UnityEngine;

/// <summary>
/// アニメーション再生を行うコマンドクラス
/// </summary>
public class BTBDuelScriptCommandPlayerPlayerAnimationPlay : BCR_TPS_ScriptCommandPlayer
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public BTBDuelScriptCommandPlayerPlayerAnimationPlay(BCR_TPS_Stage.Command a_command, int a_id) : base(a_command, a_id)
    {

    }

    /// <summary>
    /// 開始(基本的には1回のみ呼ばれる)
    /// </summary>
    protected override void OnStart()
    {
        var manager = BCR_TPS_Manager.Instance;

        // Only index 0 of the string parameters is read, so the array needs at least one entry.
        string animationPath = m_command.paramStringArray[0];
        BCR_TPS_Player player = manager.GetPlayer();
        player.PlayAnimation(animationPath);
    }

    /// <summary>
    /// コマンド実行
    /// 戻り値がtrueの場合は同コマンドは終了する。
    /// 戻り値がfalseの場合は次のUpdateで続きを実行する。
    /// </summary>
    protected override bool OnUpdate(float a_dt)
    {
        return true;    // 1度処理したら終了(非同期処理コマンドのため)
    }

    /// <summary>
    /// コマンド実行を非同期で進めるコマンドかどうかを返す
    /// </summary>
    /// <returns></returns>
    protected override bool IsAsyncCommand()
    {
        return true;
    }
}
