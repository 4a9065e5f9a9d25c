/*
 * Map rows with name keys, attribute, size, icon and scene strings, held in a ScriptableObject
 * list that ParamManager returns without filtering.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BCR_List_GVG_Map
{
	public int    id;
	public string gm_name;
	public string key_name;
	public string key_help;
	public int    attribute;
	public int    size;
	public string icon;
	public string scene;
}

//-----

public class BCR_List_GVG_MapData : ScriptableObject
{
	public List<BCR_List_GVG_Map> list;
}
