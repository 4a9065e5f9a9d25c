/*
 * Popup showing a player's care-time slots: four minute labels and number plates are shaded by a
 * slot count, which is three at Start and StressCareLocalType + 1 each frame once
 * SetPlayerBaseData has supplied Data.
 */
using System.Security;
using UnityEngine;

namespace GameMenu
{
	public class GameMenuCharacterPopWindowSetCareTime : Evac_PopupWindow
	{
		public UILabel Message;
		public PlayerBase Data;
		public UILabel[]		TimeHour		= new UILabel[4];
		public UILabel[]		TimeMinute		= new UILabel[4];
		public GameObject[]		BeforeNumberPlate		= new GameObject[4];
		public GameObject[]		AfterNumberPlate		= new GameObject[4];
		public GameObject[]		Colon		= new GameObject[4];
		
		public void SetPlayerBaseData( PlayerBase In)
		{
			Data = In;
		}
		
		/// <summary>
		/// Slots below Count are dimmed to 0.3 and use the after plate; e.g. Count 2 dims slots 0
		/// and 1 and shows BeforeNumberPlate for slots 2 and 3.
		/// </summary>
		private float GetAlpha(int Idx,int Count)
		{
			return (Idx < Count) ? 0.3f : 1.0f;
		}
		
		private bool IsAfter(int Idx,int Count)
		{
			return (Idx < Count) ? true : false;
		}
		
		private void SetActive(int Count)
		{
			for ( int i = 0; i < TimeMinute.Length;++i ) {
				GameMenuEvacUtility.SetActive( TimeMinute[i],true );
				GameMenuEvacUtility.SetAlpha( TimeMinute[i],GetAlpha( i,Count ) );
			}
			for ( int i = 0; i < BeforeNumberPlate.Length;++i ) {
				GameMenuEvacUtility.SetActive( BeforeNumberPlate[i],IsAfter( i,Count ) == false );
			}
			for ( int i = 0; i < AfterNumberPlate.Length;++i ) {
				GameMenuEvacUtility.SetActive( AfterNumberPlate[i],IsAfter( i,Count ) );
			}
		}
		
		private void Start()
		{
			SetActive( 3 );
		}
		
		private void Update()
		{
			if ( Data != null ) {
				SetActive( Data.StressCareLocalType + 1 );
			}
		}
	}
}
