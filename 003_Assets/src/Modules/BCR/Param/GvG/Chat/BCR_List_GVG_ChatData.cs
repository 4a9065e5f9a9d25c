/*
 * Chat rows of depth, id, parent_id and key, held in a ScriptableObject list that ParamManager
 * returns whole.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BCR_List_GVG_Chat
{
	public int    depth;
	public int    id;
	public int    parent_id;
	public string key;
}

//-----

public class BCR_List_GVG_ChatData : ScriptableObject
{
	public List<BCR_List_GVG_Chat> list;
}
