/*
 * Sample secondary page with empty lifecycle overrides; its button handler opens
 * nextSecondaryPrefab through GameMenuManager for Next, returns to the previous page for Back, and
 * ignores any other name.
 */
using UnityEngine;
using System.Collections;

public class GameMenuMainSecondary01Manager : GameMenuSecondaryPage {
	public GameObject			nextSecondaryPrefab;

	public override IEnumerator Initialize() {
		yield break;
	}
	public override void ActiveCallbackAddProcess() {
	}
	public override void Refresh(int param = 0) {
	}

	/// <summary>
	/// サンプルセカンダリページ01 ボタン押下時のイベント登録
	/// </summary>
	/// <param name="buttonName">押下したボタンの名称</param>
	public void PushButton( string buttonName ) {
		if ( buttonName == "Next" ) {
			//次のセカンダリページを開く
			Singleton<GameMenuManager>.Instance.AttachSecondary( nextSecondaryPrefab, MENUPRIMARYPAGE.MAX, true );
		} else if ( buttonName == "Back" ) {
			//一つ前のページに戻る
			this.ExecBack();
		}
	}
}
