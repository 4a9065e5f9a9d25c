/*
 * Shows the player's holdings in the shop header, rewriting all six labels every frame from
 * ItemDataManager counts for fixed item ids and from the player's PortalPoint, so the figures
 * follow purchases without any explicit refresh call.
 */
using UnityEngine;

using GameMenu;

namespace GameMenu
{
	public class GameMenuShopHaveItemCount : MonoBehaviour {

		public UILabel PHOTO_FILM;
		public UILabel THERAPY;
		public UILabel DOMINATOR;
		public UILabel DORONE;
		public UILabel VOTE;
		public UILabel PORTALPOINT;
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {

			// Each label is bound to one hard-coded item id, so retargeting a field means changing
			// its id here.
			GameMenuEvacUtility.SetText(PHOTO_FILM,Singleton<ItemDataManager>.Instance.GetUserItemNum(1001).ToString());
			GameMenuEvacUtility.SetText(THERAPY,Singleton<ItemDataManager>.Instance.GetUserItemNum(1002).ToString());
			GameMenuEvacUtility.SetText(DOMINATOR,Singleton<ItemDataManager>.Instance.GetUserItemNum(1003).ToString());
			GameMenuEvacUtility.SetText(DORONE,Singleton<ItemDataManager>.Instance.GetUserItemNum(1004).ToString());
			GameMenuEvacUtility.SetText(VOTE,Singleton<ItemDataManager>.Instance.GetUserItemNum(1007).ToString());
			GameMenuEvacUtility.SetText(PORTALPOINT,Singleton<PlayerDataManager>.Instance.Player.PortalPoint.ToString());
		}
	}
}
