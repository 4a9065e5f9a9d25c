/*
 * Sample primary page whose lifecycle overrides are empty; button presses are matched by name to
 * open secondary pages from dummySecondaryPrefabs through the GameMenuManager singleton, one at
 * once and one after a coroutine delay that blocks the screen meanwhile.
 */
using UnityEngine;
using System.Collections;

public class GameMenuMainPageManager_DummySample : GameMenuPrimaryPage {
	/// <summary>
	/// Index 0 is opened by dummyButton01 and index 1 by dummyButton02, so each button needs its
	/// entry to exist.
	/// </summary>
	public Object[]				dummySecondaryPrefabs;

	public override void Initialize() {
	}
	public override void TurnOn() {
	}
	public override void TurnOff() {
	}
	public override void ActiveCallbackAddProcess() {
	}
	public override void Refresh(int param = 0) {
	}


	/// <summary>
	/// ダミーセカンダリボタン押下時のイベント登録
	/// </summary>
	/// <param name="buttonName">押下したボタンの名称</param>
	public void PushDummySecondaryButton( string buttonName ) {
		if ( buttonName == "dummyButton01" ) {//サンプル ボタン01押下時
			//1秒後にサンプルセカンダリページ01を開く
			this.StartCoroutine( this.AttachDelay( 1.0f ) );
		} else if ( buttonName == "dummyButton02" ) {//サンプル ボタン02押下時
			//サンプルセカンダリページ02を開く
			Singleton<GameMenuManager>.Instance.AttachSecondary( dummySecondaryPrefabs[1], MENUPRIMARYPAGE.MAX, true );
		}
	}
	/// <summary>
	/// 時間差でセカンダリページを開く処理
	/// </summary>
	/// <returns>The delay.</returns>
	/// <param name="delay">Delay sec.</param>
	private IEnumerator AttachDelay( float delay ) {
		//画面ブロック開始
		Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag( "AttachDelay", true, 0.4f );
		// The indicator is switched off under the same tag it was switched on with.
		yield return new WaitForSeconds( delay );
		//画面ブロック解除
		Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag( "AttachDelay", false, 0.4f );
		//サンプルセカンダリページ01を開く
		Singleton<GameMenuManager>.Instance.AttachSecondary( dummySecondaryPrefabs[0], MENUPRIMARYPAGE.MAX, true );
	}
}
