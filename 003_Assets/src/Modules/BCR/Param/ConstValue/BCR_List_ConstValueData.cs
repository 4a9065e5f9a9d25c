/*
 * Rows pairing an integer id with an integer value, in a ScriptableObject list. ParamManager finds
 * them by id and reads float values as thousandths.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BCR_List_ConstValue
{
	public int id;
	public int value;
}

//-----

public class BCR_List_ConstValueData : ScriptableObject
{
	public List<BCR_List_ConstValue> list;
}
