/*
 * Waits until the shared CommunicationManager's connection_process is no longer the given process,
 * then reads that process's error code from ErrorManager. Codes from 2000 to 2999 end the wait as
 * success. Any other code opens a two-button error dialog and waits for a button press. Retry asks
 * the manager to rerun the process and loops back to waiting. Close sets isGiveUp, runs the
 * optional callback and stops. The result flags and pushButtonNo are instance fields reset on each
 * call, so two overlapping calls on one instance share them.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// WebAPI通信プロセスの終了を待つクラス
/// CommunicationSendProcessで送信を始めたプロセスがCommunicationManagerで終わるのを待ち、
/// エラーのときはエラーダイアログで「リトライ」か「閉じる（諦める）」を選ばせる
///
/// 使い方
///   Singleton<CommunicationManager>.Instance.Send.MissionListProcess();
///   yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.MISSION_LIST_PROCESS));
///   if (!apiProcess.isError) { ... }
/// </summary>
public class ApiProcess
{
	// ダイアログのボタン
	private const int kButtonRetry = 0;

	/// <summary>エラーで終わったか</summary>
	public bool isError { get; private set; }
	/// <summary>エラーダイアログで諦めたか</summary>
	public bool isGiveUp { get; private set; }
	/// <summary>最後のエラーコード（2000番台は正常）</summary>
	public int errorCode { get; private set; }

	// エラーダイアログで押されたボタン（押されるまで-1）
	private int pushButtonNo = -1;

	/// <summary>
	/// 通信プロセスの終了を待つ（エラーダイアログは既定のエラーダイアログの場所に出す）
	/// </summary>
	/// <param name="callback">エラーダイアログを閉じた時に押したボタン番号で呼ぶ</param>
	public IEnumerator Process(CONNECTION_PROCESS process, DialogManager.DialogEventCallback callback = null)
	{
		return Process(process, (object)null, callback);
	}

	/// <summary>
	/// 通信プロセスの終了を待つ
	/// errorDialogAnchorはエラーダイアログを出すGameObject（nullなら既定の場所）。
	/// Process(process, null) がコールバック側の版になるよう object で受ける
	/// </summary>
	public IEnumerator Process(CONNECTION_PROCESS process, object errorDialogAnchor, DialogManager.DialogEventCallback callback = null)
	{
		CommunicationManager cManager = Singleton<CommunicationManager>.Instance;
		GameObject anchor = errorDialogAnchor as GameObject;

		isError = false;
		isGiveUp = false;
		errorCode = 0;

		while (true)
		{
			// プロセスの終了待ち（終わるとconnection_processがNONEに戻る）
			while (cManager.connection_process == process)
			{
				yield return null;
			}

			errorCode = Singleton<ErrorManager>.Instance.GetWebApiErrorType(process);
			// Example: 2000 and 2999 count as success, while 1999, 3000 and the transport codes
			// 99996, 99997 and 99999 are errors.
			isError = !(2000 <= errorCode && errorCode < 3000);
			if (!isError)
			{
				yield break;
			}

			// エラーダイアログ
			DialogManager dialog = OpenErrorDialog(anchor);
			if (dialog == null)
			{
				// Ends with isError still true and isGiveUp false when no dialog could be opened.
				yield break;
			}
			// Reset each round so a press from an earlier dialog cannot end this wait early.
			pushButtonNo = -1;
			dialog.mainMessage.text = errorCode + " : " + Singleton<MessageDataManager>.Instance.GetErrorMessage(errorCode);
			dialog.SetButtonMessage("リトライ", 0);
			dialog.SetButtonMessage("閉じる", 1);
			dialog.endCallback = ErrorDialogEndCallback;
			cManager.ApiProcessDialogSetCameraDelay();

			while (pushButtonNo < 0)
			{
				yield return null;
			}
			ScreenColliderManager.SetCameraBackOneTime(false);

			if (pushButtonNo == kButtonRetry)
			{
				cManager.RetryProcess(process);
				continue;
			}

			isGiveUp = true;
			if (callback != null)
			{
				yield return callback(pushButtonNo);
			}
			yield break;
		}
	}

	// リトライ・閉じるの2ボタンのエラーダイアログを開く
	private DialogManager OpenErrorDialog(GameObject anchor)
	{
		if (anchor != null)
		{
			return Singleton<GlobalDataManager>.Instance.OpenDialog(anchor.transform, anchor.layer, 2);
		}
		return Singleton<GlobalDataManager>.Instance.OpenErrorDialog(2);
	}

	private IEnumerator ErrorDialogEndCallback(int buttonNo)
	{
		// Setting this field is what releases the waiting loop in Process.
		pushButtonNo = buttonNo;
		yield break;
	}
}
