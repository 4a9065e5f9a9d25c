/*
 * Unity asset listing sound rows: a category, an audio_id, an integer volume, and loop kept as a
 * string rather than a bool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BCR_List_PSY_Sound
{
	public string category;
	public string audio_id;
	public int volume;
	public string loop;
}

public class BCR_List_PSY_SoundData : ScriptableObject
{
	public List<BCR_List_PSY_Sound> list;
}
