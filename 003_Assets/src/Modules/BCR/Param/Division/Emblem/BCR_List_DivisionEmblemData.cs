/*
 * Emblem rows with an id, unlock level, league and rank, and an icon name, kept in a
 * ScriptableObject list that ParamManager searches by id.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BCR_List_DivisionEmblem
{
	public int    id;
	public int    unlock_lv;
	public int    unlock_league;
	public int    unlock_rank;
	public string icon;
}

//-----

public class BCR_List_DivisionEmblemData : ScriptableObject
{
	public List<BCR_List_DivisionEmblem> list;
}
