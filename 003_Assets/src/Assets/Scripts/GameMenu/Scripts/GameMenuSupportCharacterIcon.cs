/*
 * Support character icon that starts with a default look and, once Data is set, shows each frame
 * the button, the lock icon for locked characters and the damage visuals when IsOver is set. Name
 * and photo sprites are rebuilt only when Data.CharacterId differs from the cached characterId.
 * The info button opens either an info window or a release-check window and passes Data to it.
 */
using UnityEngine;
using GameMenu;

public class GameMenuSupportCharacterIcon : MonoBehaviour 
{
	//--------------------------
	//Prefabs
	public GameObject Button;
	public GameObject PhotoPosition;
	public GameObject KouanMark;
	public GameObject LockIcon;
	public GameObject DamageBack;
	public GameObject NormalBack;
	public GameObject CharNameSprite;
	public GameObject DamageIcon;
	public GameObject CharPhoto;
	public GameObject InfoDialog;
	public GameObject ReleaseCheckDialog;
	//--------------------------
	
	public SupportCharacter Data;
	
	/// <summary>
	/// Starts at 0, so sprites are first built on a frame whose Data has a nonzero CharacterId.
	/// </summary>
	private int characterId;
	
	public void SetSupportCharacterData( SupportCharacter In )
	{
		Data = In;
	}
	
	/// <summary>
	/// False when no data is set, so the damage visuals stay hidden.
	/// </summary>
	private bool IsOverCrimeCoef()
	{
		if ( Data == null ) {
			return false;
		}
		return Data.IsOver;
	}
	
	//ネームプレート生成
	private void MakeNameSprite()
	{
		UISprite Param = CharNameSprite.GetComponent<UISprite>();
		if ( Data != null ) {
			if ( Param != null ) {
				Param.spriteName = Evac_MenuCharaPageObject.MakeNameSprite( Data.CharacterId );
				Param.MakePixelPerfect();
			}
		}
		else {
			if ( Param != null ) {
				Param.spriteName = string.Empty;
			}
		}
	}
	
	//キャラクター顔アップ画像生成
	private void MakeCharPhotSprite()
	{
		UISprite Param = CharPhoto.GetComponent<UISprite>();
		if ( Data != null ) {
			if ( Param != null ) {
				// In the CHIMI extra UI the photo uses the sprite name with an _EX suffix;
				// MakePixelPerfect then resizes the sprite to its source size.
				string Name = Evac_MenuCharaPageObject.MakeCharPhotSprite( Data.CharacterId );
				if ( Singleton<GlobalDataManager>.Instance.extraType == EXTRA_UI.CHIMI ) {
					Name += "_EX";
				}
				Param.spriteName = Name;
				Param.MakePixelPerfect();
			}
		}
		else {
			if ( Param != null ) {
				Param.spriteName = string.Empty;
			}
		}
	}
	
	public void InfoButtonClick()
	{
		// Unlocked characters get the info window with both character and player data; locked ones
		// get the release check with only the character.
		if ( InfoDialog != null && Data != null ) {
			//情報画面
			if ( Data.Unlocked == true ) {
				GameMenu.GameMenuCharacterPopWindowSupportCharInfo Window = (GameMenu.GameMenuCharacterPopWindowSupportCharInfo)Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab( InfoDialog );
				//内容を転送
				if ( Window != null ) {
					Window.SetSupportCharacterData( Data );
					Window.SetPlayerBaseData( Singleton<PlayerDataManager>.Instance.Player );
				}
			}
			//ステージクリアしろ
			else {
				GameMenu.GameMenuCharacterPopWindowReleaseCheck Window = (GameMenu.GameMenuCharacterPopWindowReleaseCheck)Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab( ReleaseCheckDialog );
				//内容を転送
				if ( Window != null ) {
					Window.SetSupportCharacterData( Data );
				}
			}
		}
	}
	
	private void Start()
	{
		Button.SetActive(false);
		PhotoPosition.SetActive(false);
		KouanMark.SetActive(true);
		LockIcon.SetActive(false);
		DamageBack.SetActive(false);
		NormalBack.SetActive(true);
		DamageIcon.SetActive(false);
		CharPhoto.SetActive(true);
	}
	
	private void Update()
	{
		if ( Data != null ) {
			Button.SetActive( true );
			LockIcon.SetActive( !Data.Unlocked );
			DamageBack.SetActive( IsOverCrimeCoef() );
			DamageIcon.SetActive( IsOverCrimeCoef() );
			if ( Data.CharacterId != characterId ) {
				MakeNameSprite();
				MakeCharPhotSprite();
				characterId = Data.CharacterId;
			}
			GameMenuEvacUtility.UpdateCharactarStatus( Data );
		}
	}
}
