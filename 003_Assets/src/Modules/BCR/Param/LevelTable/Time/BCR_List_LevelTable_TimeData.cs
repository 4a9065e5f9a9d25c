/*
 * Time level row whose list string holds a JSON integer array, which ParamManager parses and
 * indexes by rank.
 */
using UnityEngine;

[System.Serializable]
public class BCR_List_LevelTable_Time
{
	public int    lv;
	public string list;
}
