/*
 * Unity asset listing vehicle rows: message keys, rank, development costs and tree links, asset
 * names, life, speed and stealth stats, attribute resistances and weaknesses, and two attack
 * groups.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BCR_List_Vehicle
{
	public int id;
	public string gm_name;
	public string key_name;
	public string key_help;
	public string key_position;
	public string key_length;
	
	public int rank;
	public int category;
	
	public int lv_max;
	public int cash_cost;
	
	public int exp_id;
	
	public int dev_cash;
	public int dev_gold;
	public int dev_rankcap;
	public int dev_tree_category;
	public int dev_tree_parent;
	
	public string asset_icon;
	public string asset_model;
	
	public int life;
	/// <summary>
	/// Serialized values bind by field name, so renaming llife_add would drop the values already
	/// stored for it.
	/// </summary>
	public int llife_add;
	
	public float spd;
	public float spd_add;
	public float spd_back_per;
	
	public int view;
	public int avoid;
	public int hide;
	
	public int dead_cost;
	
	public int attribute_resist50;
	public int attribute_resist100;
	public int attribute_weak50;
	public int attribute_weak100;
	
	/// <summary>
	/// Fields prefixed a_ and b_ form two parallel attack groups with matching names.
	/// </summary>
	public string a_key_name;
	public int a_atk;
	public float a_atk_add;
	public int a_reload;
	public int a_range;
	public int a_hit;
	public int a_attribute;
	
	public string b_key_name;
	public int b_atk;
	public int b_atk_add;
	public int b_reload;
	public int b_range;
	public int b_hit;
	public int b_attribute;
}

public class BCR_List_VehicleData : ScriptableObject
{
	public List<BCR_List_Vehicle> list;
}
