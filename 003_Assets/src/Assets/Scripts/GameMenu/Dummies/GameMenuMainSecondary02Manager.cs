/*
 * Sample secondary page that demonstrates popups through the Evac_PopupWindowManager singleton: a
 * one-button popup with no callbacks, and a labelled two-button popup whose NO input stacks a
 * confirmation popup and whose YES input closes it, while YES on the confirmation closes every
 * popup.
 */
using UnityEngine;
using System.Collections;


public class GameMenuMainSecondary02Manager : GameMenuSecondaryPage {
	public override IEnumerator Initialize() {
		yield break;
	}
	public override void ActiveCallbackAddProcess() {
	}
	public override void Refresh(int param = 0) {
	}


	/// <summary>
	/// サンプルセカンダリページ02 戻るボタン押下時のイベント登録
	/// </summary>
	public void PushBackButton() {
		//一つ前のページに戻る
		this.ExecBack();
	}


	public void PushPopupButton( string buttonName ) {
		if ( buttonName == "Popup_ButtonNum1" ) {
			//サンプルポップアップ(ボタン数指定1)
			Singleton<Evac_PopupWindowManager>.Instance.Open( 1, null, null );

		} else if ( buttonName == "Popup_ButtonNum2" ) {
			// The result is cast with as, so window is null if Open returns another popup type.
			Evac_PopupWindowGeneral window = Singleton<Evac_PopupWindowManager>.Instance.Open( 2
				, new Evac_PopupWindowManager.InputCallback( PopupInputCallback )
				, new Evac_PopupWindowManager.CloseCallback( PopupCloseCallback ) ) as Evac_PopupWindowGeneral;
			window.SetTitleLabel( "タイトル", string.Empty );
			window.SetMessageLabel( "メッセージ\nあいうえおかきくけこさしすせそたちつてと\n[FF0000]赤文字[-]や[b]太字[/b]など" );
			window.SetButtonLabel( 0, "キャンセル" );
			window.SetButtonLabel( 1, "はい" );
			// Auto close is off here, so closing is left to PopupInputCallback, which calls Close
			// on YES.
			window.enableAutoClose = false;
		}
	}


	private void PopupInputCallback( Evac_PopupWindow window, string buttonName  ) {
		if ( buttonName == "NO" ) {
			// The first popup is not closed, so this confirmation opens over it.
			Evac_PopupWindowGeneral window02 = Singleton<Evac_PopupWindowManager>.Instance.Open( 2
				, new Evac_PopupWindowManager.InputCallback( PopupInputCallback_Type2 ), null ) as Evac_PopupWindowGeneral;
			window02.SetTitleLabel( "警告", string.Empty );
			window02.SetMessageLabel( "本当に閉じてもよろしいですか？" );
			window02.SetButtonLabel( 0, "いいえ" );
			window02.SetButtonLabel( 1, "はい" );


		} else if ( buttonName == "YES" ) {
			Singleton<Evac_PopupWindowManager>.Instance.Close( window );
		}
	}

	private void PopupCloseCallback( Evac_PopupWindow window ) {
	}


	private void PopupInputCallback_Type2( Evac_PopupWindow window, string buttonName  ) {
		if ( buttonName == "NO" ) {

		} else if ( buttonName == "YES" ) {
			// Confirming here takes down the confirmation and the original popup together.
			Singleton<Evac_PopupWindowManager>.Instance.CloseAll( 0.1f );
		}
	}
}
