using UnityEngine;

/// <summary>
/// スニーキングクリアのコマンドクラス
/// </summary>
public class BTBDuelScriptCommandPlayerSneakingClear : BCR_TPS_ScriptCommandPlayer
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public BTBDuelScriptCommandPlayerSneakingClear(BCR_TPS_Stage.Command a_command, int a_id) : base(a_command, a_id)
    {

    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    protected override bool OnUpdate(float a_dt)
    {
        return true;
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
