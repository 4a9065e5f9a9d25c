/*
 * Unity asset listing user status rows keyed by rank: the required exp, card box size, weapon and
 * skill deck costs and tps_life.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BCR_List_UserStatus
{
	public int rank;
	public int required_exp;
	public int card_box_size;
	public int weapon_deck_cost;
    public int skill_deck_cost;
    public int tps_life;
}

public class BCR_List_UserStatusData : ScriptableObject
{
	public List<BCR_List_UserStatus> list;
}
