/*
 * BCR_List_Avator rows with id, category, gold and asset, kept in a ScriptableObject list that
 * ParamManager searches by id.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BCR_List_Avator
{
	public int    id;
	public int    category;
	public int    gold;
	public string asset;
}

//-----

public class BCR_List_AvatorData : ScriptableObject
{
	public List<BCR_List_Avator> list;
}
