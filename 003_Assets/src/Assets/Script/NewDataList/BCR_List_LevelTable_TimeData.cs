/*
 * Unity asset that only wraps a list of BCR_List_LevelTable_Time rows.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 時間テーブル.
/// </summary>
public class BCR_List_LevelTable_TimeData : ScriptableObject
{
	public List<BCR_List_LevelTable_Time> list;
}
