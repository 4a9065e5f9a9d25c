/*
 * Menu page that shows one icon per support character and refreshes their data whenever it is
 * turned on. TurnOn instantiates only the icons still missing, stacks them downward by iconSpace
 * under iconRoot, then hands each character to the icon at the same index; Refresh simply repeats
 * TurnOn.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キャラクターページ：支援キャラクターごとにアイコンを並べる（アイコンのタップで情報・ストレスケアのポップアップ）
/// </summary>
public class GameMenuCharaPageManager : GameMenuPrimaryPage
{
	public GameObject iconPrefab;		// GameMenuSupportCharacterIcon を持つアイコン
	public Transform iconRoot;
	public float iconSpace = 160f;

	private List<GameMenuSupportCharacterIcon> iconList = new List<GameMenuSupportCharacterIcon>();

	public override void Initialize()
	{
	}

	/// <summary>
	/// アクティブになる前処理：支援キャラクターのデータをアイコンへ渡す
	/// </summary>
	public override void TurnOn()
	{
		List<SupportCharacter> supporters = Singleton<CharacterDataManager>.Instance.SupportCharacters;
		// Starting at the existing count reuses earlier icons and instantiates only new ones.
		for( int i = iconList.Count; i < supporters.Count; i++ )
		{
			GameObject obj = Instantiate( iconPrefab ) as GameObject;
			obj.name = "Icon_" + i;
			obj.transform.parent = iconRoot;
			// Example: with iconSpace 160, icon 2 sits at y = -320.
			obj.transform.localPosition = new Vector3( 0f, -iconSpace * i, 0f );
			obj.SetActive( true );
			iconList.Add( obj.GetComponent<GameMenuSupportCharacterIcon>() );
		}
		for( int i = 0; i < supporters.Count; i++ )
		{
			iconList[i].SetSupportCharacterData( supporters[i] );
		}
	}

	public override void Refresh( int param = 0 )
	{
		TurnOn();
	}
}
