/*
 * Plays the character-release window's in and out clips through AnimationWindow, and swaps its
 * image to the released character's sprite.
 */
using UnityEngine;

/// <summary>
/// リザルトのキャラ解放ウインドウ.
/// </summary>
public class CharaReleaseWindow : AnimationWindow
{
	private static readonly string ANIM_NAME_OPEN = "Result_CharaRelease_in";
	private static readonly string ANIM_NAME_CLOSE = "Result_CharaRelease_out";
	private static readonly string SPRITE_OBJ_NAME = "CharaReleaseImg";
	
	public CharaReleaseWindow(string i_Path)
	{
		m_WindowAnimation = new GOAnimation(i_Path);
		m_OpenAnimName = ANIM_NAME_OPEN;
		m_CloaseAnimName = ANIM_NAME_CLOSE;
	}

	/// <summary>
	/// 解放されるキャラクターのスプライトの変更.
	/// </summary>
	public void SetSpriteName(int i_CharacterId)
	{
		UISprite sprite = m_WindowAnimation.gameObject.transform.FindChild(SPRITE_OBJ_NAME).GetComponent<UISprite>();
		
		if(sprite == null){ return; }
		
		int index = PSY_CommonUtility.CharacterIdToIndex(i_CharacterId);
		
		// An ID that maps to a negative index leaves the sprite unchanged. Otherwise the sprite
		// name is the fixed prefix plus that character's name-sprite entry.
		if(index < 0){ return; }
		
		sprite.spriteName = "ResultCharacterRelease_" + PSY_CommonUtility.CharacterStringDataList[index].m_NameSprite;
	}
}
