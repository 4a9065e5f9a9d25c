/*
 * Handles the serial code popup: the three input fields are joined into one code and sent by a
 * coroutine. Two fixed codes are handled locally: they set an extra UI type, refresh the main page
 * and close all popups without contacting the server. Other codes need at least 12 characters.
 * They are sent, the coroutine waits on ApiProcess, and on success the received serial item is
 * shown in a box-get popup and the page is refreshed. A loading indicator tagged "SendSerialCode"
 * covers the wait.
 */
using UnityEngine;
using System.Collections;

namespace GameMenu
{
	public class GameMenuMainPopupWindowSerialCode : Evac_PopupWindow
	{
		[SerializeField] GameObject successPrefabs;
		
		[SerializeField] UIInput codeInput0;
		[SerializeField] UIInput codeInput1;
		[SerializeField] UIInput codeInput2;
		
		private ApiProcess apiProcess = new ApiProcess();

		public void CallNextPage( string name )
		{
			switch( name )
			{
			case "ButtonToSend":
				string code = codeInput0.value + codeInput1.value + codeInput2.value;
				StartCoroutine( SendSerialCode( code ) );
				break;
			}
		}
		
		private IEnumerator SendSerialCode( string code )
		{
			//特別コードの場合
			bool extra = false;
			// These checks run before the length check, so short fixed codes are accepted here.
			if( code == "1632143" )
			{
				Singleton<GlobalDataManager>.Instance.extraType = EXTRA_UI.WC;
				extra = true;
			}
			else if( code == "341236421" )
			{
				Singleton<GlobalDataManager>.Instance.extraType = EXTRA_UI.CHIMI;
				extra = true;
			}
			if( extra == true )
			{
				Singleton<SoundManager>.Instance.PlaySE( Evac_SoundDefine.Se.fileName[(int)Evac_SoundDefine.Se.TYPE.OK] );
				
				// 下層ページ要求
				Singleton<GameMenuManager>.Instance.RefreshPrimaryPage( MENUPRIMARYPAGE.MAIN, 2 );
				Singleton<Evac_PopupWindowManager>.Instance.CloseAll( 0f );
				yield break;
			}

			//空でないことを確認
			if( string.IsNullOrEmpty( code ) || code.Length < 12 )
			{
				Singleton<GlobalDataManager>.Instance.DialogWarning( "該当するキャンペーンが存在しません。", string.Empty );
				yield break;
			}
			
			//ダイアログ生成
			Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag( "SendSerialCode", true, 0.4f );

			//コード送信
			Singleton<CommunicationManager>.Instance.Send.SerialInputProcess( code );

			//待機
			yield return StartCoroutine( apiProcess.Process( CONNECTION_PROCESS.SERIAL_INPUT_PROCESS, null ) );
			
			//成功したとき
			if( !apiProcess.isError )
			{
				//シリアルアイテムの最終取得アイテムを確認する
				SerialItem serialItem = Singleton<ItemDataManager>.Instance.SerialItem;
				
				//ポップアップ
				Singleton<Evac_PopupWindowManager>.Instance.SetOpenSeType ( Evac_PopupWindowManager.SE_TYPE.NORMAL );

				// successPrefabs has to carry a GameMenuMainPopupWindowBoxGetInfo, because the
				// cast result is used right away.
				GameMenuMainPopupWindowBoxGetInfo popup = 
					Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab( successPrefabs, null, null) as GameMenuMainPopupWindowBoxGetInfo;
				
				popup.SetBoxItem( serialItem, serialItem.SerialType, serialItem.ItemNum );
				
				//親画面を更新する
				Singleton<GameMenuManager>.Instance.RefreshPrimaryPage( MENUPRIMARYPAGE.MAX, 0 );
			}
			
			//ダイアログ破棄
			Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag( "SendSerialCode", false, 0.4f );
		}
	}
}
