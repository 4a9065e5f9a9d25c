/*
 * Runs a character menu popup that previews and performs an extraordinary stress care. Start
 * builds one after-value plate per coefficient type. Every frame, Update recomputes the crime
 * coefficient drop and the body, intelligence and mental drops from the current Data and shows
 * them on labels and plates. AcceptButton or the YES button checks the crime coefficient against
 * its lower limit. Only if it is above that limit does the code confirm, send the request and wait
 * for it through apiProcess before running the result and end steps.
 */
using System;
using System.Collections;

using System.Collections.Generic;
using UnityEngine;

namespace GameMenu
{
	public class GameMenuCharacterPopWindowExtraordinaryStressCare : GameMenuCharacterStressCareBase 
	{
		/// <summary>
		/// Local positions of the after-value plates, indexed by COEF value, so COEF.MAX must not
		/// exceed these three entries.
		/// </summary>
		static readonly Vector3[] SUPPORT_STATUS_POS = 
		{
			new Vector3( 0.0f, 80f, 0.0f ),
			new Vector3( 0.0f, 3.05f, 0.0f ),
			new Vector3( 0.0f, -80.0f, 0.0f )
		};
		
		private ApiProcess apiProcess = new ApiProcess();
		
		/// <summary>
		/// One plate per COEF value, filled by CreateAfterParamPlate and updated by Update.
		/// </summary>
		GameMenuCommonStatusParts_StressCare[] AfterStatusParts = new GameMenuCommonStatusParts_StressCare[(int)GAMEMENUDEFINE.COEF.MAX];
		
		private void Start()
		{
			
			CommonStart();
			// Plates are built only when Data exists, matching the Data check in Update.
			if ( Data != null ) {
				CreateAfterParamPlate();
			}
		}
		
		private void CreateAfterParamPlate()
		{
			for ( int i = 0; i < (int)GAMEMENUDEFINE.COEF.MAX;++i ) {
				GAMEMENUDEFINE.COEF Type = ( GAMEMENUDEFINE.COEF )i;
				GameObject LastObj = ( GameObject )Instantiate( ParamPlatePrefab );
				AfterStatusParts[( int )Type] = LastObj.GetComponent<GameMenuCommonStatusParts_StressCare>();
				AfterStatusParts[( int )Type].SetParent( AfterParamPlateRoot );
				AfterStatusParts[( int )Type].localPosition = SUPPORT_STATUS_POS[( int )Type];
				AfterStatusParts[( int )Type].Initialize( Data,Type,10 );
				AfterStatusParts[( int )Type].Play();
			}
		}
		
		/// <summary>
		/// Sends the request for the character (11001 for the player) and yields until apiProcess
		/// finishes. Only on success does it set ThisKill, show the result, run AcceptEndFunction
		/// and log the analytics event. On error it does nothing further.
		/// </summary>
		public IEnumerator PopupInputCallbackSub()
		{
			int CharacterId = ( Data.IsPlayer ) ? 11001 : Data.CharacterId;
			Singleton<CommunicationManager>.Instance.Send.ExStressCareProcess( CharacterId );
			yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.EX_STRESS_CARE_PROCESS));
			if (!apiProcess.isError)
			{
				ThisKill = true;
				PopupResultStatus();
				AcceptEndFunction();			
				
				MetapsAnalyticsScript.TrackEvent("character", "ExtraStressCare");
			}
			yield break;
		}
		
		//-----------------------------
		//　通信処理　
		//-----------------------------
		public void PopupInputCallback( Evac_PopupWindow window,string buttonName )
		{
			//NO
			if( buttonName == "NO" ){
				Singleton<Evac_PopupWindowManager>.Instance.Close(window);
			}
			//YES
			else if(buttonName == "YES" ){
				
				//特訓の必要がない人
				if ( (int)Evac_MenuCharaPageObject.GetParam( Evac_MenuCharaPageObject.SUPPORTCHAR_DATA.crime_coef_lower_limit,( Data.IsPlayer ) ? 11001 : Data.CharacterId ) >= Data.CrimeCoef ) {
					GameMenuCharacterPopWindowSupportCharInfo.PopupTherapyUnnecessaryMessage(1);
				}
				else {
					//ＡＰＩ接続
					StartCoroutine( PopupInputCallbackSub() );
					// Closes the popup right after starting the coroutine, without waiting for the
					// server reply.
					Singleton<Evac_PopupWindowManager>.Instance.Close( window );
				}
			}
		}
		public void PopupCloseCallback( Evac_PopupWindow window )
		{
		}
		
		
		public void PopupExtraordinaryStressCareMessage()
		{
			Evac_PopupWindowGeneral LastObj = Singleton<Evac_PopupWindowManager>.Instance.Open(2, PopupInputCallback, PopupCloseCallback ) as Evac_PopupWindowGeneral;
			LastObj.SetTitleLabel("臨時ストレスケア",string.Empty);
			LastObj.SetMessageLabel( "臨時ストレスケアを実行します。\nよろしいですか？" );
			LastObj.SetButtonLabel( 0, "NO" );
			LastObj.SetButtonLabel( 1, "YES" );
			// Turns off auto close so PopupInputCallback decides when the window closes.
			LastObj.enableAutoClose = false;
		}
		
		public void AcceptButton()
		{
			if ( (int)Evac_MenuCharaPageObject.GetParam( Evac_MenuCharaPageObject.SUPPORTCHAR_DATA.crime_coef_lower_limit,( Data.IsPlayer ) ? 11001 : Data.CharacterId ) >= Data.CrimeCoef ) {
				
				GameMenuCharacterPopWindowSupportCharInfo.PopupTherapyUnnecessaryMessage(1);
			}
			else {
				PopupExtraordinaryStressCareMessage();
			}
		}
		
		/// <summary>
		/// Computes a stat drop with ceil(0.02 * Add * Coef * DownPoint / (Upper - Lower)). Coef is
		/// Corr, or 100 when this character is the last support character. Add is 2*Count+2 below 7
		/// uses, else 15. Example: Count 3 gives Add 8; with Coef 50, DownPoint 203 and Upper-Lower
		/// 2200, the result is ceil(0.738) = 1. Equal limits give 0.
		/// </summary>
		private int CalcParam( int CharID,int DownPoint,int Corr,int Count )
		{
			int Param = Corr;
			if ( PlayerData != null && PlayerData.LastSupportChara == CharID ) {
				Param = 100;
			}
			//--------------------------------
			int IntPoint = DownPoint;
			int Upper = (int)Evac_MenuCharaPageObject.GetParam( Evac_MenuCharaPageObject.SUPPORTCHAR_DATA.crime_coef_upper_limit,CharID );
			int Lower = (int)Evac_MenuCharaPageObject.GetParam( Evac_MenuCharaPageObject.SUPPORTCHAR_DATA.crime_coef_lower_limit,CharID ); 
			int Coef  = Param;
			int Cnt   = Count;
			int Add = ( Cnt < 7 ) ? ( (2*Cnt) + (2) ) : ( 15 );
			float Ret = ( ( Upper - Lower ) != 0 ) ? ( Mathf.CeilToInt( ( 0.02f ) * Add * Coef * IntPoint / ( Upper - Lower ) ) ) : ( 0 );
			//--------------------------------
			return ( (int)Ret );
		}
		
		private void Update()
		{
			CommonUpdate();
			if ( Data != null ) {

				int charaID = ( Data.IsPlayer ) ? 11001 : Data.CharacterId;
				
				int Lower = (int)Evac_MenuCharaPageObject.GetParam( Evac_MenuCharaPageObject.SUPPORTCHAR_DATA.crime_coef_lower_limit,charaID );
				// Halves the gap above the lower limit and rounds up. Example: CrimeCoef 1205 and
				// Lower 800 give 202.5, so UpParam is 203 and AfterParam is 1002.
				float HalfParam = ( Data.CrimeCoef - Lower ) * 0.5f;
				int UpParam = Mathf.CeilToInt( HalfParam );
				int AfterParam = Data.CrimeCoef - UpParam;
				// Values are kept in tenths, so 1002 shows as "100.2" and the drop as "-20.3".
				GameMenuEvacUtility.SetText( CrimeCoefAfterLabel,( AfterParam / 10 ).ToString() + "." + ( AfterParam % 10 ).ToString());
				GameMenuEvacUtility.SetText( CrimeCoefDiffLabel, "-" + ( UpParam / 10 ).ToString() + "." + ( UpParam % 10 ).ToString());
				GameMenuEvacUtility.SetText( CrimeCoefDiffLabel, "-" + ( UpParam / 10 ).ToString() + "." + ( UpParam % 10 ).ToString());
				
				int def  = (int)Evac_MenuCharaPageObject.GetParam( Evac_MenuCharaPageObject.SUPPORTCHAR_DATA.body_coef_def,charaID );
				int Down = CalcParam( charaID,UpParam,(int)Evac_MenuCharaPageObject.GetParam( Evac_MenuCharaPageObject.SUPPORTCHAR_DATA.body_coef_corr,charaID ),Data.ExStressCareNum );
				// Each drop is at least 1 point, even when CalcParam rounds to 0.
				if ( Down <= 0 ) {
					Down = 1;
				}
				int After = ( Data.BodyCoef - Down );
				// If the drop would take the stat below 1, the preview shows the default value
				// instead and a drop of 0, so that plate is not recolored.
				if ( 1 > After ) {
					After = def;
					Down = 0;
				}
				
				int def2  = (int)Evac_MenuCharaPageObject.GetParam( Evac_MenuCharaPageObject.SUPPORTCHAR_DATA.intelli_coef_def,charaID );
				int Down2 = CalcParam( charaID,UpParam,(int)Evac_MenuCharaPageObject.GetParam( Evac_MenuCharaPageObject.SUPPORTCHAR_DATA.intelli_coef_corr,charaID ),Data.ExStressCareNum );
				if ( Down2 <= 0 ) {
					Down2 = 1;
				}
				int After2 = ( Data.IntelliCoef - Down2 );
				if ( 1 > After2 ) {
					After2 = def2;
					Down2 = 0;
				}
				
				int def3  = (int)Evac_MenuCharaPageObject.GetParam( Evac_MenuCharaPageObject.SUPPORTCHAR_DATA.mental_coef_def,charaID );
				int Down3 = CalcParam( charaID,UpParam,(int)Evac_MenuCharaPageObject.GetParam( Evac_MenuCharaPageObject.SUPPORTCHAR_DATA.mental_coef_corr,charaID ),Data.ExStressCareNum );
				if ( Down3 <= 0 ) {
					Down3 = 1;
				}
				int After3 = Data.MentalCoef - Down3;
				if ( 1 > After3 ) {
					After3 = def3;
					Down3 = 0;
				}

				GameMenuEvacUtility.SetText( BodyCoefDiffLabel,( Down * -1 ).ToString() );
				GameMenuEvacUtility.SetText( IntellgenceCoefDiffLabel, ( Down2 * -1 ).ToString() );
				GameMenuEvacUtility.SetText( MentalCoefDiffLabel,( Down3 * -1 ).ToString() );
				
				AfterStatusParts[( int )GAMEMENUDEFINE.COEF.BODY].ChangeParam( After,GAMEMENUDEFINE.COEF.BODY );
				// The plate is recolored only when there is a real drop; this code never sets the
				// color back.
				if ( Down > 0 ) {
					AfterStatusParts[( int )GAMEMENUDEFINE.COEF.BODY].ChangeColor( GameMenuEvacUtility.UNSAFE_COLOR );
				}
				AfterStatusParts[( int )GAMEMENUDEFINE.COEF.INTELLI].ChangeParam( After2,GAMEMENUDEFINE.COEF.INTELLI );
				if ( Down2 > 0 ) {
					AfterStatusParts[( int )GAMEMENUDEFINE.COEF.INTELLI].ChangeColor( GameMenuEvacUtility.UNSAFE_COLOR );
				}
				AfterStatusParts[( int )GAMEMENUDEFINE.COEF.MENTAL].ChangeParam( After3,GAMEMENUDEFINE.COEF.MENTAL );
				if ( Down3 > 0 ) {
					AfterStatusParts[( int )GAMEMENUDEFINE.COEF.MENTAL].ChangeColor( GameMenuEvacUtility.UNSAFE_COLOR );
				}
			}
		}
	}
}
