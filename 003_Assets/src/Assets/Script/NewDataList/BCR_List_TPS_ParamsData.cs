/*
 * Unity asset listing parameter rows, each a name with an integer category, id and value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BCR_List_TPS_Params
{
	public string name;
	public int category;
	public int id;
	public int value;
}

public class BCR_List_TPS_ParamsData : ScriptableObject
{
	public List<BCR_List_TPS_Params> list;
}
