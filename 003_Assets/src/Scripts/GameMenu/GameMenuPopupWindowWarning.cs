/*
 * Warning popup whose caller sets the text and a WARNING_TYPE through SetMessage, which swaps the
 * visible per-type object, while its buttons are routed through CallEvent by button name.
 * SetCanselButtonLabel switches the cancel button between a text label and a plain sprite.
 */
using UnityEngine;
using GameMenu;

/// <summary>
/// ポップアップ ウィンドウ 警告
/// </summary>
public class GameMenuPopupWindowWarning : Evac_PopupWindow
{
	public enum WARNING_TYPE
	{
		DEFAULT,

		TO_SHOP,

		MAX,
	}

	/// <summary>
	/// テキスト メッセージ
	/// </summary>
	public UILabel message;

	[SerializeField]
	private GameObject[] typeObjecs = new GameObject[(int)WARNING_TYPE.MAX]; 

	public UILabel CanselButtonMessage;
	public GameObject CanselSprite;

	/// <summary>
	/// メッセージを置く
	/// </summary>
	/// <param name="message">メッセージ テキスト</param>
	/// <param name="type">警告種類</param>
	public void SetMessage (string message, WARNING_TYPE type = WARNING_TYPE.DEFAULT)
	{
		this.message.text = message;

		// DEFAULT leaves the type objects untouched; any other type hides the DEFAULT object and
		// shows its own, and a later DEFAULT call does not switch them back.
		if ( type != WARNING_TYPE.DEFAULT )
		{
			typeObjecs[(int)WARNING_TYPE.DEFAULT].SetActive( false );
			typeObjecs[(int)type].SetActive( true );
		}
	}

	/// <summary>
	/// ボタンを押したときの処理
	/// </summary>
	/// <param name="buttonName">ボタンの名前</param>
	public void CallEvent (string buttonName)
	{
		switch (buttonName)
		{
			// 戻る場合
			case "ButtonToBack":
				this.CloseGeneral();
				break;

			// ショップに移動する処理
			case "ButtonToShop":
				// The shop footer press runs before the popup closes; names other than these two
				// cases do nothing.
				Singleton<GameMenuManager>.Instance.PressFooter( "ShopButton" );
				this.CloseGeneral();
				break;
		}
	}
	
	/// <summary>
	/// NOボタンにラベルを置く
	/// </summary>
	/// <param name="Text">置くメッセージ</param>
	public void SetCanselButtonLabel( string Text)
	{
		// Non-empty text hides the sprite and shows that text; an empty string brings the sprite
		// back.
		if( Text != string.Empty )
		{
			GameMenuEvacUtility.SetActive( this.CanselSprite, false );
			GameMenuEvacUtility.SetActive( this.CanselButtonMessage, true);
			GameMenuEvacUtility.SetText( this.CanselButtonMessage, Text );
		}
		else
		{
			GameMenuEvacUtility.SetActive( this.CanselButtonMessage, false );
			GameMenuEvacUtility.SetActive( this.CanselSprite, true);
		}
	}
}
