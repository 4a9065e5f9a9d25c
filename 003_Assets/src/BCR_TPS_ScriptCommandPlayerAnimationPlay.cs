/*
 * Plays a named animation on the player as a script command. OnStart gets the player from the
 * manager and starts the animation named by the single string argument. OnUpdate then completes at
 * once, without waiting for the animation to end, and the command reports itself as asynchronous.
 */
using UnityEngine;

public class BCR_TPS_ScriptCommandPlayerAnimationPlay : BCR_TPS_ScriptCommand
{
	//--------------定数定義--------------

	private enum ArgsInt
	{
		Max
	}

	private enum ArgsFloat
	{
		Max
	}

	private enum ArgsObject
	{
		Max
	}

	private enum ArgsString
	{
		AnimationName,		//!< 再生するアニメーション名
		/// <summary>
		/// Max is 1 here, the string argument count that GetStringParamNum reports.
		/// </summary>
		Max
	}

	//--------------関数--------------

	public BCR_TPS_ScriptCommandPlayerAnimationPlay(Param a_param, int a_id)
	:base(a_param, a_id)
	{
	}

	/**
	 * 開始処理
	 */
	override protected void OnStart()
	{
		BCR_TPS_Manager manager = BCR_TPS_Manager.Instance;
		BCR_TPS_Player player = manager.GetPlayer();
		player.PlayAnimation(AnimationName);
	}

	/**
	 * 更新処理
	 */
	override protected bool OnUpdate(float a_dt)
	{
		// Because it completes immediately, the animation keeps playing after the command is done.
		return true;
	}

	/**
	 * 非同期コマンドか
	 * @retval true 非同期コマンド
	 * @retval false 非同期コマンドではない
	 */
	override protected bool IsAsyncCommand()
	{
		return true;
	}

	/**
	 * アニメーション名
	 */
	public string AnimationName
	{
		set	{ m_param.argsString[(int)ArgsString.AnimationName] = value; }
		get { return m_param.argsString[(int)ArgsString.AnimationName];   }
	}

	//--------以下virtual処理----------

	/**
	 * 整数型引数の数を取得
	 * @return 整数型引数の数
	 */
	protected override int GetIntParamNum()
	{
		return (int)ArgsInt.Max;
	}

	/**
	 * 浮動小数点型引数の数を取得
	 * @return 浮動小数点型引数の数
	 */
	protected override int GetFloatParamNum()
	{
		return (int)ArgsFloat.Max;
	}

	/**
	 * 文字列型引数の数を取得
	 * @return 文字列型引数の数
	 */
	protected override int GetStringParamNum()
	{
		return (int)ArgsString.Max;
	}

	/**
	 * オブジェクト型引数の数を取得
	 * @return オブジェクト型引数の数
	 */
	protected override int GetObjectParamNum()
	{
		return (int)ArgsObject.Max;
	}
}
