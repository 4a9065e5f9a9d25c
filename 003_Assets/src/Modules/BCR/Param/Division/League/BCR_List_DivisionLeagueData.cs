/*
 * League rows keyed by an int league value, which ParamManager matches against BCR_Define_Division
 * cast to int, held in a ScriptableObject list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BCR_List_DivisionLeague
{
	public int    league;
	public int    battle_rate;
	public int    rank_per;
	public string icon;
}

//-----

public class BCR_List_DivisionLeagueData : ScriptableObject
{
	public List<BCR_List_DivisionLeague> list;
}
