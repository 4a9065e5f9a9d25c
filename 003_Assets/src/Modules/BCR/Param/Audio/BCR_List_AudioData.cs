/*
 * Serializable audio row holding audio_id and priority, and a ScriptableObject asset that holds a
 * list of these rows.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BCR_List_Audio
{
	public string audio_id;
	public int    priority;
}

//-----

public class BCR_List_AudioData : ScriptableObject
{
	public List<BCR_List_Audio> list;
}
