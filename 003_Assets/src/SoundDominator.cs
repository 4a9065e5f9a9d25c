/*
 * Plays dominator voice lines, and each new line first calls Stop on the one it last started.
 * PlaySe stores the target and mode and plays the mode line at once if already scanned; otherwise
 * ScanAfterPlaySe plays it later, once. ChangePlaySe plays a new mode line only when the crime
 * coefficient change moves the target into another mode.
 */
using UnityEngine;

/// <summary>
/// ドミネーターの音声.
/// 起動、ロックオンした相手の執行モード、スキャン完了後、犯罪係数の変化による執行モードの変更で音声を鳴らす.
/// </summary>
public class SoundDominator
{
	// BattleSoundDefine.Voice.fileName の番号
	private const int VoiceStart = 0;
	/// <summary>
	/// Indexed by the mode's int value, so mode 0 plays entry 1 and mode 2 entry 3; a mode value
	/// above 2 would throw.
	/// </summary>
	private static readonly int[] ModeVoice = { 1, 2, 3 };	// BCR_TPS_PlayerHand.DominatorType の順

	private AudioObject							m_voice;			// 鳴らしている音声
	private BCR_TPS_Target						m_target;			// ロックオンしている相手
	private BCR_TPS_PlayerHand.DominatorType	m_type;				// 相手の執行モード
	private bool								m_isWaitScan;		// スキャン完了待ち

	/// <summary>
	/// 起動の音声.
	/// </summary>
	public void StartPlaySe()
	{
		Play( VoiceStart );
	}

	/// <summary>
	/// ロックオンしたとき. スキャン済みなら執行モードの音声を鳴らし、まだならスキャン完了まで待つ.
	/// </summary>
	public void PlaySe( BCR_TPS_PlayerHand.DominatorType a_type, BCR_TPS_Target a_target, bool a_isScaned )
	{
		m_type			= a_type;
		m_target		= a_target;
		m_isWaitScan	= !a_isScaned;
		if( a_isScaned )
		{
			Play( ModeVoice[ (int)a_type ] );
		}
	}

	/// <summary>
	/// スキャン完了後. 待っていた執行モードの音声を一度だけ鳴らす.
	/// </summary>
	public void ScanAfterPlaySe()
	{
		if( !m_isWaitScan || m_target == null )
		{
			return;
		}
		// Cleared before playing so a repeat call without a new PlaySe does nothing.
		m_isWaitScan = false;
		Play( ModeVoice[ (int)m_type ] );
	}

	/// <summary>
	/// 犯罪係数が変わったとき. 執行モードが変われば音声を鳴らす.
	/// </summary>
	public void ChangePlaySe( int a_prevCrime, int a_nowCrime )
	{
		BCR_TPS_PlayerHand hand = BCR_TPS_Manager.Instance.GetPlayerHand();
		BCR_TPS_PlayerHand.DominatorType prevType	= hand.getDominatorType( a_prevCrime );
		BCR_TPS_PlayerHand.DominatorType nowType	= hand.getDominatorType( a_nowCrime );
		if( prevType == nowType )
		{
			return;
		}
		m_type = nowType;
		Play( ModeVoice[ (int)nowType ] );
	}

	private void Play( int a_voiceIndex )
	{
		if( m_voice != null )
		{
			m_voice.Stop();
		}
		m_voice = BCR_TPS_Audio.Instance.Play( BattleSoundDefine.Voice.fileName[ a_voiceIndex ] );
	}
}
