/*
 * Shows the saved take-over ID and password, and puts a placeholder in both labels when no ID
 * exists or the ID is "init". The copy button puts both label texts, separated by a newline, on
 * the clipboard through Binding.CopyPluginAndroid, then opens the copy popup.
 */
using UnityEngine;

namespace GameMenu
{
	public class GameMenuMainPopupWindowUserInfoTakeOverStep : Evac_PopupWindow
	{
		[SerializeField] GameObject copyPagePrefabs;
		
		[SerializeField] UILabel takeOverId;
		[SerializeField] UILabel takeOverPass;

		public override void Initialize( Evac_PopupWindowManager.InputCallback input,
		                                 Evac_PopupWindowManager.CloseCallback close )
		{
			//ベースの処理
			base.Initialize( input, close );

			takeOverId.text = Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.MIGRATE_ID).ToString();
			takeOverPass.text = Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.MIGRATE_PW).ToString();
			if(string.IsNullOrEmpty(takeOverId.text) || takeOverId.text == "init")
			{
				takeOverId.text = "まだアカウントが存在しません";
				takeOverPass.text = "まだアカウントが存在しません";
			}
		}

		public void CallNextPage( string name )
		{
			switch( name )
			{
			case "ButtonToCopy":
				//アカウント ＋ "\n" ＋ パスワード
				string clip = takeOverId.text + "\n" + takeOverPass.text;
				//クリップボードに保存する
				Binding.CopyPluginAndroid(clip);
				Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab( copyPagePrefabs, null, null );
				break;
			}
		}

	}
}
