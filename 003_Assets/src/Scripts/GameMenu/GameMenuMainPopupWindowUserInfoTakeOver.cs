/*
 * Shows the take-over menu. The saved user ID appears only when it is present and not "init";
 * otherwise an empty-ID label takes its place. Its buttons open the step or info popups from
 * pagePrefabs, indexed by NEXTPAGE.
 */
using UnityEngine;

namespace GameMenu
{
	public class GameMenuMainPopupWindowUserInfoTakeOver : Evac_PopupWindow
	{
		private enum NEXTPAGE
		{
			STEP = 0,
			INFO,
			MAX
		}
		[SerializeField] GameObject[] pagePrefabs = new GameObject[ ( int )NEXTPAGE.MAX ];

		[SerializeField] UILabel userId;
		[SerializeField] UILabel userIdEmpty;

		public override void Initialize( Evac_PopupWindowManager.InputCallback input,
		                                 Evac_PopupWindowManager.CloseCallback close )
		{
			//ベースの処理
			base.Initialize( input, close );

			// ユーザーIDがセーブされていて、引継ぎをしたことがある場合のみ、ユーザーIDを表示する

			// IDが一度でも引継ぎに成功されている場合対象 表示
			bool flg = true;
			// An empty value or "init" counts as no ID. A real ID is written to the label, which
			// keeps the active state set in the prefab.
			string id = Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.USER_ID) as string;
			if(string.IsNullOrEmpty(id))
			{
				flg = false;
			}
			else if(id == "init")
			{
				flg = false;
			}
			else
			{
				userId.text = id;
			}

			if(flg == false)
			{
				userId.gameObject.SetActive(false);
				userIdEmpty.gameObject.SetActive(true);
			}
		}
		
		public void CallNextPage( string name )
		{
			switch( name )
			{
			case "ButtonToStep":
				Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab( pagePrefabs[ ( int )NEXTPAGE.STEP ], null, null );
				break;
				
			case "ButtonToInfo":
				Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab( pagePrefabs[ ( int )NEXTPAGE.INFO ], null, null );
				break;
			}
		}
	}
}
