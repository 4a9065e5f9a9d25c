/*
 * Sequences the mission clear demo as a state machine stepped by Update with
 * BCR_TPS_Time.GetRealDeltaTime. Start plays music and enters a 4 second wait, after which the
 * clear message opens and the player hand is reset. The DispMessage stage then runs a phase chain:
 * scene fade-out, a 3 second wait, the END UI animation for its length, EndAnimPhase Phase1 to
 * Phase6 with waits from AnimTimeData, and finally GameOverUI. Fade3D waits for the scene mask
 * fade to finish, and ConnectNetwork waits for NetworkEnd before closing the message. Setup must
 * run before Start so that m_manager is set.
 */
using UnityEngine;

public class PSY_GameClearDemo
{
	private const float GameClearDemoEndTime = 4.0f;
	private const float Fade3DTime = 2.0f;
	
	private State m_state;
	private float m_stateTimer;
	private bool m_NetworkFlag;
	private BCR_TPS_Manager m_manager;

	enum AnimStatePhease
	{
		state0,
		state1,
		state2,
		phase1,
		phase2,
		phase3,
		phase4,
		phase5,
		end
	}

	private AnimStatePhease StatePhease = AnimStatePhease.state0;
	/// <summary>
	/// This timer is separate from m_stateTimer and is cleared at each phase change. AnimTimeData
	/// is indexed by (int)StatePhease, so its order follows the enum: phase1 (index 3) waits 0.2 s
	/// and end (index 8) waits 0.5 s, and the first three entries are not read.
	/// </summary>
	private float m_PhaseTimer = 0.0f;
	//!< 各フェーズの待ち時間
	private float[] AnimTimeData = new float[]{ 0.0f, 0.0f, 0.0f, 0.2f, 0.6f, 0.2f, 0.4f, 0.3f, 0.5f };

	public void Setup()
	{
		m_manager = BCR_TPS_Manager.Instance;
		m_NetworkFlag = false;
	}

	private void SetState( State a_state )
	{
		m_state = a_state;
		m_stateTimer = 0.0f;
	}

	public void Start()
	{
		BCR_TPS_Audio.Instance.PlayMusic( BattleSoundDefine.Bgm.fileName[5] );
		
		SetState( State.WaitEnemyOut );
		m_NetworkFlag = false;
	}

	public void Update()
	{
		// m_stateTimer is only read while waiting in WaitEnemyOut.
		m_stateTimer += BCR_TPS_Time.GetRealDeltaTime();
		switch( m_state )
		{
			case State.WaitEnemyOut:	UpdateWaitEnemyOut();	break;
			case State.DispMessage:		UpdateDispMessage();	break;
			case State.Fade3D:			UpdateFade3D();			break;
			case State.ConnectNetwork:	UpdateConnectNetwork();	break;
			case State.End:												break;
		}
	}

	public bool IsEnd()
	{
		return m_state == State.End;
	}

	private void UpdateWaitEnemyOut()
	{
		if( m_stateTimer >= GameClearDemoEndTime )
		{
			StartDispMessage();
		}
	}

	private void StartDispMessage()
	{
		m_manager.OpenSupportMessage( PSY_SupportMessage.MessageState.MISSION_CLEAR, -1 );
		m_manager.ResetPlayerHand();
		SetState( State.DispMessage );
	}

	private void UpdateDispMessage()
	{
		// This runs on every frame of DispMessage, so each call performs one step of the phase
		// chain.
		StartFade3D();
	}

	private void StartFade3D()
	{
		switch(StatePhease){
		case AnimStatePhease.state0:
			m_manager.SceneMaskFadeOut( Fade3DTime );//!< Fade演出
			StatePhease = AnimStatePhease.state1;
			break;
		case AnimStatePhease.state1:
			m_PhaseTimer += BCR_TPS_Time.GetRealDeltaTime();
			// The 3 seconds are counted from the frame after the fade was started in state0.
			if(m_PhaseTimer > 3.0f){
				m_PhaseTimer = 0;
				m_manager.GetUI().m_UIConversion.PlayUiAnimation( UiBattleConversion.eUIobject.END,-1);
				m_manager.GetUI().m_UIConversion.AddTweem();
				m_manager.GetUI().GetUIBattleUpper().PlayAnimationEnemyCountClose();
				StatePhease = AnimStatePhease.state2;
			}
			break;
		case AnimStatePhease.state2:
			m_PhaseTimer += BCR_TPS_Time.GetRealDeltaTime();
			if(m_PhaseTimer > m_manager.GetUI().m_UIConversion.GetAnimationLegnth( UiBattleConversion.eUIobject.END )){
				m_PhaseTimer = 0;
				m_manager.GetUI().m_UIConversion.EndAnimPhase( UiBattleConversion.ePhase.Phase1 );
				StatePhease = AnimStatePhease.phase1;
			}
			break;

		case AnimStatePhease.phase1:
			m_PhaseTimer += BCR_TPS_Time.GetRealDeltaTime();
			if(m_PhaseTimer > AnimTimeData[(int)StatePhease]){
				m_PhaseTimer = 0;
				m_manager.GetUI().m_UIConversion.EndAnimPhase( UiBattleConversion.ePhase.Phase2 );
				StatePhease = AnimStatePhease.phase2;
			}
			break;
		case AnimStatePhease.phase2:
			m_PhaseTimer += BCR_TPS_Time.GetRealDeltaTime();
			if(m_PhaseTimer > AnimTimeData[(int)StatePhease]){
				m_PhaseTimer = 0;
				m_manager.GetUI().m_UIConversion.EndAnimPhase( UiBattleConversion.ePhase.Phase3 );
				StatePhease = AnimStatePhease.phase3;
			}
			break;
		case AnimStatePhease.phase3:
			m_PhaseTimer += BCR_TPS_Time.GetRealDeltaTime();
			if(m_PhaseTimer > AnimTimeData[(int)StatePhease]){
				m_PhaseTimer = 0;
				m_manager.GetUI().m_UIConversion.EndAnimPhase( UiBattleConversion.ePhase.Phase4 );
				StatePhease = AnimStatePhease.phase4;
			}
			break;
		case AnimStatePhease.phase4:
			m_PhaseTimer += BCR_TPS_Time.GetRealDeltaTime();
			if(m_PhaseTimer > AnimTimeData[(int)StatePhease]){
				m_PhaseTimer = 0;
				m_manager.GetUI().m_UIConversion.EndAnimPhase( UiBattleConversion.ePhase.Phase5 );
				StatePhease = AnimStatePhease.phase5;
			}
			break;
		case AnimStatePhease.phase5:
			m_PhaseTimer += BCR_TPS_Time.GetRealDeltaTime();
			if(m_PhaseTimer > AnimTimeData[(int)StatePhease]){
				m_PhaseTimer = 0;
				m_manager.GetUI().m_UIConversion.EndAnimPhase( UiBattleConversion.ePhase.Phase6 );
				StatePhease = AnimStatePhease.end;
			}
			break;
		case AnimStatePhease.end:
			m_PhaseTimer += BCR_TPS_Time.GetRealDeltaTime();
			// m_PhaseTimer is not cleared here because SetState leaves DispMessage, so this phase
			// does not run again.
			if(m_PhaseTimer > AnimTimeData[(int)StatePhease]){
				m_manager.GameOverUI();
				SetState( State.Fade3D );
			}
			break;
		}
		
	}

	private void UpdateFade3D()
	{
		if( m_manager.IsSceneMaskFade() == false )
		{
			StartConnectNetwork();
		}
	}

	private void StartConnectNetwork()
	{
		SetState( State.ConnectNetwork );
	}

	private void UpdateConnectNetwork()
	{
		if( m_NetworkFlag == true )
		{
			m_manager.CloseSupportMessage();
			SetState( State.End );
		}
	}

	public bool IsNetwork()
	{
		return m_state == State.ConnectNetwork;
	}

	public void NetworkEnd()
	{
		// Start clears this flag, so only a call made after Start counts; a call that arrives
		// before ConnectNetwork is reached lets that stage end on its first update.
		m_NetworkFlag = true;
	}

	private enum State
	{
		WaitEnemyOut,
		DispMessage,
		Fade3D,
		ConnectNetwork,
		End,
	};
}
