/*
 * Unity asset holding a list of network error rows, each a code string, content text and an
 * integer category.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BCR_List_NetworkError
{
	public string code;
	public string content;
	public int category;
}

public class BCR_List_NetworkErrorData : ScriptableObject
{
	public List<BCR_List_NetworkError> list;
}
