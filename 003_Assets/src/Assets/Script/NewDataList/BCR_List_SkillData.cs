/*
 * Unity asset that only wraps a list of BCR_List_Skill rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class BCR_List_SkillData : ScriptableObject
{
	public List<BCR_List_Skill> list;
}
