/*
 * Popup that names the mission that unlocks a locked support character; Update rewrites the label
 * every frame once SetSupportCharacterData has supplied Data.
 */
using System.Security;
using UnityEngine;

namespace GameMenu
{
	public class GameMenuCharacterPopWindowReleaseCheck : Evac_PopupWindow
	{	
		public UILabel TargetAreaName;
		public SupportCharacter Data;
		
		public void SetSupportCharacterData( SupportCharacter In)
		{
			Data = In;
		}

		private void Start()
		{
			
		}
		
		private void Update()
		{
			if ( Data != null ) {
				GameMenuEvacUtility.SetText( TargetAreaName,"MISSION「" + Data.UnlockMissionName + "」" );
			}
		}
	}
}
