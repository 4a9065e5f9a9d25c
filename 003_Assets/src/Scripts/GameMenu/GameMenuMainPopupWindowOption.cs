/*
 * Links the sound option radio toggles to the saved option data. Initialize turns on the toggle
 * that matches each saved volume. SwitchToggle writes 1 or 0 back to the volume named by the
 * toggle's group, refreshes the mute state, and plays a confirmation sound when the value changed.
 */
using UnityEngine;

namespace GameMenu
{
	public class GameMenuMainPopupWindowOption : Evac_PopupWindow
	{
		private enum TOGGLE_GROUP
		{
			NONE = 0,
			BGM,
			SE,
			VOICE,
		};
		
		
		/// <summary>
		/// Each array is indexed by the volume after CeilToInt: 0 selects index 0, and any value
		/// above 0 up to 1 selects index 1.
		/// </summary>
		[SerializeField] UIToggle[] bgmToggle;
		[SerializeField] UIToggle[] seToggle;
		[SerializeField] UIToggle[] voiceToggle;

		
		public override void Initialize( Evac_PopupWindowManager.InputCallback input, Evac_PopupWindowManager.CloseCallback close )
		{
			//ベースの処理
			base.Initialize( input, close );
			
			//セーブデータから値を取っていただく
			bgmToggle[Mathf.CeilToInt( Singleton<GlobalDataManager>.Instance.optionData.bgmVolume )].value = true;
			seToggle[Mathf.CeilToInt( Singleton<GlobalDataManager>.Instance.optionData.seVolume )].value = true;
			voiceToggle[Mathf.CeilToInt( Singleton<GlobalDataManager>.Instance.optionData.voiceVolume )].value = true;
		}

		//ラジオボタン、トグルの切り替えが発生した
		public void SwitchToggle ( UIToggle toggle )
		{
			float toggleValue = toggle.value == true ? 1.0f : 0.0f;
			// The toggle's group number has to match TOGGLE_GROUP. Group 0 or any other number
			// changes no volume but still refreshes mute.
			TOGGLE_GROUP groupName = ( TOGGLE_GROUP )toggle.group;
			
			bool seRequestFlag = false;
			
			SaveDataOption optionData = Singleton<GlobalDataManager>.Instance.optionData;
			switch( groupName )
			{
			case TOGGLE_GROUP.BGM:
				// Compared before storing so the OK sound plays only when the setting really
				// changes.
				seRequestFlag = ( optionData.bgmVolume != toggleValue );
				optionData.bgmVolume = toggleValue;
				break;
				
			case TOGGLE_GROUP.SE:
				seRequestFlag = ( optionData.seVolume != toggleValue );
				optionData.seVolume = toggleValue;
				break;
				
			case TOGGLE_GROUP.VOICE:
				seRequestFlag = ( optionData.voiceVolume != toggleValue );
				optionData.voiceVolume = toggleValue;
				break;
			}
			
			Singleton<SoundManager>.Instance.UpdateMute();
			
			if( seRequestFlag == true )
			{
				Singleton<SoundManager>.Instance.PlaySE( Evac_SoundDefine.Se.fileName[(int)Evac_SoundDefine.Se.TYPE.OK] );
			}
		}
	}
}
