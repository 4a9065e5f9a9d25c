/*
 * Cash level rows whose list string holds a JSON integer array, which ParamManager parses and
 * indexes by rank for a given lv.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BCR_List_LevelTable_Cash
{
	public int    lv;
	public string list;
}

//-----

public class BCR_List_LevelTable_CashData : ScriptableObject
{
	public List<BCR_List_LevelTable_Cash> list;
}
