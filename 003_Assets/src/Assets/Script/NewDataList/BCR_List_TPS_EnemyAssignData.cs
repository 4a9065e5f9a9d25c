/*
 * Unity asset listing enemy assignment rows, each tying a mission id and a post name to an enemy
 * id with an integer ratio.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BCR_List_TPS_EnemyAssign
{
	public int missionId;
	public string postName;
	public int ratio;
	public int enemyId;
}

public class BCR_List_TPS_EnemyAssignData : ScriptableObject
{
	public List<BCR_List_TPS_EnemyAssign> list;
}
