/*
 * Unity component that holds a reference to a shop page manager.
 */
using UnityEngine;


/// <summary>
/// ショップの各ページを開く処理です
/// </summary>
public class ShopSwitchPage : MonoBehaviour
{
	public GameMenuShopPageManager manager;

	void OnPress()
	{
	}
}
