/*
 * Test loop for the blow gauge: a BlowGaugeTimer runs for BLOW_TIME beside a BlowGaugeOtherList of
 * five YELLOW and RED segments. The timer starts stopped, and the first click on the found
 * CommonButton starts it. A later click stops it and checks the current angle against the first
 * unfinished segment. If the timer has ended when the button is clicked, timer and segments are
 * rebuilt from scratch. The menu button on UIBattleUpper stops the timer, and closing the menu
 * starts it again.
 */
using UnityEngine;

public class TestMain2 : MonoBehaviour
{
	static readonly float BLOW_TIME = 20f;

	BlowGaugeTimer m_TimeGauge;
	CommonButton m_Button;
	UIBattleUpper m_UIBattleUpper;	// 戦闘画面上部
	UIBattleMenuPopup m_UIMenuPopup;		// メニューポップアップ

	BlowGaugeOtherList m_GaugeList = new BlowGaugeOtherList();

	// 着せ替えのVolumeを全体に戻す処理
	bool m_IsActive = true;

	void Start()
	{
		m_TimeGauge = new BlowGaugeTimer(BLOW_TIME);
		m_TimeGauge.StopTimer();
		// These are the same five segments the reset in Update rebuilds. The list is given the
		// timer's lengthAngle and EndTime along with them.
		BlowGaugeOther[] gauge = new BlowGaugeOther[]{
			new BlowGaugeOther(BlowGaugeOther.eGaugeType.YELLOW, 60, 140),
			new BlowGaugeOther(BlowGaugeOther.eGaugeType.YELLOW, 150, 180),
			new BlowGaugeOther(BlowGaugeOther.eGaugeType.YELLOW, 190, 250),
			new BlowGaugeOther(BlowGaugeOther.eGaugeType.YELLOW, 260, 290),
			new BlowGaugeOther(BlowGaugeOther.eGaugeType.RED, 320, 360),
		};
		float lengthAngle = m_TimeGauge.GaugeData.lengthAngle;
		float endTime = m_TimeGauge.EndTime;
		m_GaugeList.Add(gauge, lengthAngle, endTime);

		m_Button = GameObject.Find("UIRoot/UiBattle_Action/FightingMode/BlowButton/BlowButton_btn").GetComponent<CommonButton>();
		m_UIBattleUpper = new UIBattleUpper(null, 0f);
		m_UIMenuPopup = new UIBattleMenuPopup(null, null);
	}

	void Update()
	{
		// Runs on the first Update only. It hides the negotiation, decoration, player and item
		// popup UI so that the fighting UI is left.
		if( m_IsActive ) {
			GameObject.Find("UIRoot/UiBattle_Action/NegotiationsMode").SetActive(false);
			GameObject.Find("UIRoot/UiBattle_Decoration").SetActive(false);
			GameObject.Find("UIRoot/UiBattle_Player").SetActive(false);
			GameObject.Find("UIRoot/UiBattle_Window/ItemuUsePopup").SetActive(false);
			m_IsActive = false;
		}

		m_TimeGauge.UpdateGauge();
		float angle = m_TimeGauge.GaugeData.currAngle;
		// タイムアップ
		// 一周して止まったときに押してたら終了する
		if( m_TimeGauge.IsEnd && m_Button.IsClick ) {
			// ゲージクリア
			m_GaugeList.Clear();
			// ボタン状態のリセット
			m_Button.ResetState();
			// 初期状態から仕切り直し
			m_TimeGauge = new BlowGaugeTimer(BLOW_TIME);
			m_TimeGauge.StopTimer();
			float lengthAngle = m_TimeGauge.GaugeData.lengthAngle;
			float endTime = m_TimeGauge.EndTime;
			m_GaugeList.Add(new BlowGaugeOther(BlowGaugeOther.eGaugeType.YELLOW, 60, 140), lengthAngle, endTime);
			m_GaugeList.Add(new BlowGaugeOther(BlowGaugeOther.eGaugeType.YELLOW, 150, 180), lengthAngle, endTime);
			m_GaugeList.Add(new BlowGaugeOther(BlowGaugeOther.eGaugeType.YELLOW, 190, 250), lengthAngle, endTime);
			m_GaugeList.Add(new BlowGaugeOther(BlowGaugeOther.eGaugeType.YELLOW, 260, 290), lengthAngle, endTime);
			m_GaugeList.Add(new BlowGaugeOther(BlowGaugeOther.eGaugeType.RED, 320, 360), lengthAngle, endTime);
			return;
		}

		if( m_TimeGauge.IsStopTimer ) {
			// 動き出したら動いている限り攻撃可能
			if( m_Button.IsClick ) {
				m_TimeGauge.StartTimer(true);
				// ボタン状態のリセット
				m_Button.ResetState();
			}
		}
		else {
			// 攻撃ボタン監視
			for( int i = 0; i < m_GaugeList.Count; i++ ) {
				BlowGaugeOther gauge = m_GaugeList.GetGaugeOther(i);
				if( gauge == null ) { continue; }
				if( gauge.IsEnd ) { continue; }

				gauge.UpdateGauge(angle);

				if( m_Button.IsClick ) {
					// 外したらそこで終了
					m_TimeGauge.StopTimer();
					// ボタン状態のリセット
					m_Button.ResetState();

					// Both hit branches are empty, so a hit and a miss alike just stop the timer.
					if( gauge.IsInGaugeAngle(angle) ) {
						switch( gauge.GaugeType ) {
						case BlowGaugeOther.eGaugeType.YELLOW :
							break;
						case BlowGaugeOther.eGaugeType.RED :
							break;
						}
					}
					break;
				}
			}
		}

		// メニュー
		if( m_UIBattleUpper.IsClickOpenMenuButton() ) {
			m_UIMenuPopup.Open();
			m_TimeGauge.StopTimer();
		}
		// 時間
		m_UIBattleUpper.SetTimeLabel( m_TimeGauge.RestTime );

		m_UIMenuPopup.UpdateMenuPopup();
		// メニューを閉じるボタン
		if( m_UIMenuPopup.IsClickCloseMenuButton() ) {
			m_UIMenuPopup.Close();
			m_TimeGauge.StartTimer(false);
		}
	}
}
