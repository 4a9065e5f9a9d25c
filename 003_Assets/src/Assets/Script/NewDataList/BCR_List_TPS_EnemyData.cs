/*
 * Unity asset that only wraps a list of BCR_List_TPS_Enemy rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class BCR_List_TPS_EnemyData : ScriptableObject
{
	public List<BCR_List_TPS_Enemy> list;
}
