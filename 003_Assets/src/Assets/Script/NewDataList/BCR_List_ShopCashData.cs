/*
 * Unity asset that only wraps a list of BCR_List_ShopCash rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class BCR_List_ShopCashData : ScriptableObject
{
	public List<BCR_List_ShopCash> list;
}
