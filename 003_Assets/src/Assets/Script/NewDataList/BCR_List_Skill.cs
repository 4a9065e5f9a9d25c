/*
 * Serializable skill record: an integer id and the strings key_name and key_help.
 */
using System;

/// <summary>
/// スキルパラメータ.
/// </summary>
[Serializable]
public class BCR_List_Skill
{
	public int id;
	public string key_name;
	public string key_help;
}
