/*
 * Shows a touch-limiting mask during a battle tutorial as a one-shot script command. On start it
 * picks the tutorial as an offset from the first battle tutorial, and enables the chosen mask only
 * if that tutorial is still needed. It then finishes on its first update. Its two integer
 * arguments live in the base class's parameter array, at the slots named by ArgsInt.
 */
using UnityEngine;

public class BCR_TPS_ScriptCommandMask : BCR_TPS_ScriptCommand
{
	//--------------定数定義--------------

	private enum ArgsInt
	{
		TutoID,				//!< チュートリアルID
		MaskType,			//!< 生成するマスクの種類
		/// <summary>
		/// Max equals the number of entries above it, so it doubles as the count GetIntParamNum
		/// reports; new arguments must go above it.
		/// </summary>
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
		Max
	}


	//--------------関数--------------

	public BCR_TPS_ScriptCommandMask(Param a_param, int a_id)
	:base(a_param, a_id)
	{
	}

	/**
	 * 開始処理
	 */
	override protected void OnStart()
	{
		// TutoID is an offset, not an enum value: TutoID 2 selects the value two after
		// BATTLE_TUTORIAL1.
		TutorialType type = (TutorialType)(TutorialType.BATTLE_TUTORIAL1  + TutoID);
		
		if(Singleton<TutorialDataManager>.Instance.IsNeedTutorial(type))
		{
			TouchLimitManager.Instance.SetActiveSpecifiedTouchLimitObject(MaskID);
		}
	}

	/**
	 * 更新処理
	 */
	override protected bool OnUpdate(float a_dt)
	{
		return true;
	}

	/**
	 * 非同期コマンドか
	 * @retval true 非同期コマンド
	 * @retval false 非同期コマンドではない
	 */
	override protected bool IsAsyncCommand()
	{
		return false;
	}

	/**
	 * チュートリアルID
	 */
	public int TutoID
	{
		set	{ m_param.argsInt[(int)ArgsInt.TutoID] = value; }
		get { return m_param.argsInt[(int)ArgsInt.TutoID];   }
	}

	/**
	 * 生成マスクタイプ
	 */
	public int MaskID
	{
		set	{ m_param.argsInt[(int)ArgsInt.MaskType] = value; }
		get { return m_param.argsInt[(int)ArgsInt.MaskType];   }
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
