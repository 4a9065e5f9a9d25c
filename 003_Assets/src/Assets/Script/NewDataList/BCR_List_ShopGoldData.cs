/*
 * Unity asset that only wraps a list of BCR_List_ShopGold rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class BCR_List_ShopGoldData : ScriptableObject
{
	public List<BCR_List_ShopGold> list;
}
