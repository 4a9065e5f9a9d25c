/*
 * Unity asset holding a list of message rows, each a key plus name_jp and name_en strings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BCR_List_Message
{
	public string key;
	public string name_jp;
	public string name_en;
}

public class BCR_List_MessageData : ScriptableObject
{
	public List<BCR_List_Message> list;
}
