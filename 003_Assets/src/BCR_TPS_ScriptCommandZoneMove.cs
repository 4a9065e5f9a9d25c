/*
 * Plays the zone-change sequence as a stepped script command, and each OnUpdate advances at most
 * one ZoneState step. The steps are a support message held for over three seconds, a fade-out, the
 * zone UI animation and a configurable wait, then a map switch and a fade-in. m_wait is the one
 * shared timer and is zeroed before each timed step. The limit timer is paused at the start and
 * resumed only when the final fade ends, the only point where OnUpdate returns true.
 */
using UnityEngine;

public class BCR_TPS_ScriptCommandZoneMove : BCR_TPS_ScriptCommand
{
	//--------------定数定義--------------

	private enum ArgsInt
	{
		Branch,				//!< 移動方向
		Max
	}

	private enum ArgsFloat
	{
		Wait,				//!< 最大待ち時間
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

	private enum ZoneState
	{
		MessageStart,		//!< メッセージ表示
		MessageWait,		//!< メッセージ待ち
		FadeStart,			//!< フェード開始
		FadeWait,			//!< フェード待ち
		AnimWait,			//!< アニメーション待ち
		Wait,				//!< 待ち
		FadeIn,				//!< フェードイン
	}

	//--------------メンバ変数--------------

	private float m_wait;
	/// <summary>
	/// The current step. It starts at MessageStart, only moves forward, and ends at FadeIn.
	/// </summary>
	private ZoneState m_step;
	

	//--------------関数--------------

	public BCR_TPS_ScriptCommandZoneMove(Param a_param, int a_id)
	:base(a_param, a_id)
	{
		m_step = ZoneState.MessageStart;
		m_wait = 0.0f;
	}

	/**
	 * 開始処理
	 */
	public void Start()
	{
		GameObject next_go = GameObject.Find("UIRoot/UiBattle_Tutorial");
	}
	
	/**
	 * 更新処理
	 */
	override protected bool OnUpdate(float a_dt)
	{
		BCR_TPS_Manager manager = BCR_TPS_Manager.Instance;

		switch (m_step) {
		// Besides showing the message, this step resets the player's hand and pauses the limit
		// timer for the rest of the sequence.
		case ZoneState.MessageStart:
			//メッセージを表示
			manager.OpenSupportMessage(PSY_SupportMessage.MessageState.ZONE_MOVE,-1.0f);
			manager.ResetPlayerHand();
			manager.SetPauseLimitTime(true);
			m_step = ZoneState.MessageWait;
			break;
		case ZoneState.MessageWait:
			m_wait += a_dt;
			// The comparison is strict: the message holds until the accumulated frame deltas first
			// exceed 3.0 seconds.
			if (m_wait > 3.0f)
			{
				m_wait = 0.0f;
				m_step = ZoneState.FadeStart;
			}
			break;
		case ZoneState.FadeStart:
			//フェードイン開始
			manager.SceneMaskFadeOut( 1.0f );
			m_step = ZoneState.FadeWait;
			break;
		case ZoneState.FadeWait:
			// Waits for the fade started in FadeStart to finish before the zone animation plays.
			if (!manager.IsSceneMaskFade())
			{
				m_wait = 0.0f;
				//マップ数より前のマップ
				manager.GetUI().m_UIConversion.PlayUiAnimation( UiBattleConversion.eUIobject.ZONE, manager.GetUI().GetUIBattleUpper().MapCount());
				m_step = ZoneState.AnimWait;
			}
			break;
		case ZoneState.AnimWait:
			m_wait += a_dt;
			// Waits for the reported length of the ZONE animation by adding up frame deltas, not
			// by querying the animation itself.
			if (m_wait > manager.GetUI().m_UIConversion.GetAnimationLegnth( UiBattleConversion.eUIobject.ZONE))
			{
				m_wait = 0.0f;
				m_step = ZoneState.Wait;
			}
			break;
		case ZoneState.Wait:
			m_wait += a_dt;
			// The Wait float argument sets the extra hold: with Wait 0.5, the map switches on the
			// first frame after more than half a second has accumulated.
			if (m_wait > m_param.argsFloat[(int)ArgsFloat.Wait])
			{
				manager.CloseSupportMessage();
				// The map switches while the screen is still masked, before the fade-in begins.
				manager.SetNextMap();
				//フェードイン開始
				manager.SceneMaskFadeIn( 1.0f );
				m_step = ZoneState.FadeIn;
			}
			break;
		case ZoneState.FadeIn:
			if(!manager.IsSceneMaskFade())
			{
				// Resuming the limit timer here pairs with the pause set in MessageStart.
				manager.SetPauseLimitTime(false);
				return true;
			}
			break;
		}

		return false;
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
	 * リソース選択肢
	 */
	public int Branch
	{
		set	{ m_param.argsInt[(int)ArgsInt.Branch] = value; }
		get { return m_param.argsInt[(int)ArgsInt.Branch];   }
	}
	/**
	 * 最大待ち時間
	 */
	public float Wait
	{
		set	{ m_param.argsFloat[(int)ArgsFloat.Wait] = value; }
		get { return m_param.argsFloat[(int)ArgsFloat.Wait];   }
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
