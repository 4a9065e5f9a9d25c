/*
 * Unity asset listing entrance area rows: an id, a name key, icon atlas and sprite names, and the
 * IR_Cap_Area, IR_Cap_Stage and Lv_Cap integers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BCR_List_TPS_Entrance_Area
{
	public int id;
	public string AriaName_Key;
	public string Icon_Atlas;
	public string Icon_Sprite;
	public int IR_Cap_Area;
	public int IR_Cap_Stage;
	public int Lv_Cap;
}

public class BCR_List_TPS_Entrance_AreaData : ScriptableObject
{
	public List<BCR_List_TPS_Entrance_Area> list;
}
