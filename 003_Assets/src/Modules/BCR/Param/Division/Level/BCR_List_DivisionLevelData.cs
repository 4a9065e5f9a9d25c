/*
 * Division level rows with donation and mem_max, in a ScriptableObject list that ParamManager
 * searches by level.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BCR_List_DivisionLevel
{
	public int level;
	public int donation;
	public int mem_max;
}

//-----

public class BCR_List_DivisionLevelData : ScriptableObject
{
	public List<BCR_List_DivisionLevel> list;
}
