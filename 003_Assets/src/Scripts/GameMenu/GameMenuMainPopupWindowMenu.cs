/*
 * Sends main menu button names to their next screen. The option, serial and take-over pages open
 * as popups from prefabs, while help, policy and settlement go to a web view through
 * GameMenuManager. Names not listed do nothing. Closing the option popup saves the option data.
 */
using UnityEngine;

namespace GameMenu
{
	public class GameMenuMainPopupWindowMenu : Evac_PopupWindow
	{	
		private enum NEXTPAGE
		{
			OPTION = 0,
			HELP,
			SERIAL,
			POLICY,
			SETTLEMENT,
			CONVERT,
			MAX
		}
		
		/// <summary>
		/// Indexed by NEXTPAGE, and only slots 0, 2 and 5 are read here. The array set in the
		/// inspector replaces this default size.
		/// </summary>
		[SerializeField] GameObject[] pagePrefabs = new GameObject[(int)NEXTPAGE.MAX];
		
		public void CallNextPage( string name )
		{
			switch( name )
			{
			case "ButtonToOption":
				Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab( pagePrefabs[(int)NEXTPAGE.OPTION], null, OnCloseOption );
				break;
				
			case "ButtonToSerial":
				Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab( pagePrefabs[(int)NEXTPAGE.SERIAL], null, null );
				break;
				
			case "ButtonToTakeOver":
				Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab( pagePrefabs[(int)NEXTPAGE.CONVERT], null, null );
				break;
				
			case "ButtonToHelp":
				Singleton<GameMenuManager>.Instance.WebViewDialogTransition( name );
				break;
				
			case "ButtonToPolicy":
				Singleton<GameMenuManager>.Instance.WebViewDialogTransition( name );
				break;
				
			case "ButtonToSettlement":
				Singleton<GameMenuManager>.Instance.WebViewDialogTransition( name );
				break;
			}
		}
		
		void OnCloseOption( Evac_PopupWindow window )
		{
			// オプション内容をセーブ
			Singleton<PlayerDataManager>.Instance.SaveSerializeData( Singleton<GlobalDataManager>.Instance.optionData );
		}
	}
}
