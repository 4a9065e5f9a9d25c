/*
 * Runs the mission fail demo with the same state machine as the clear demo, but without the wait
 * or the phase chain. Start opens the fail message, and the first Update calls GameOverUI and
 * starts a 2 second scene fade. Fade3D then waits for the fade, ConnectNetwork waits for
 * NetworkEnd, and the message closes when End is reached.
 */
using UnityEngine;

public class PSY_GameOverDemo
{
	private const float GameClearDemoEndTime = 4.0f;
	private const float Fade3DTime = 2.0f;
	
	private State m_state;
	private float m_stateTimer;
	private bool m_NetworkFlag;
	private BCR_TPS_Manager m_manager;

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
		m_manager.OpenSupportMessage(PSY_SupportMessage.MessageState.MISSION_FAIL,-1);
		
		SetState( State.DispMessage );
		m_NetworkFlag = false;
	}

	public void Update()
	{
		m_stateTimer += BCR_TPS_Time.GetRealDeltaTime();
		switch( m_state )
		{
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

	private void UpdateDispMessage()
	{
			StartFade3D();
	}

	private void StartFade3D()
	{
		//	フェードOut
		m_manager.GameOverUI();
		// Because SetState follows the fade call directly, UpdateDispMessage runs only once.
		m_manager.SceneMaskFadeOut( Fade3DTime );
		SetState( State.Fade3D );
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
		m_NetworkFlag = true;
	}

	private enum State
	{
		DispMessage,
		Fade3D,
		ConnectNetwork,
		End,
	};
}
