/*
 * Unity asset listing shop rows, each pairing an integer id with a gold amount.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BCR_List_Shop
{
	public int id;
	public int gold;
}

public class BCR_List_ShopData : ScriptableObject
{
	public List<BCR_List_Shop> list;
}
