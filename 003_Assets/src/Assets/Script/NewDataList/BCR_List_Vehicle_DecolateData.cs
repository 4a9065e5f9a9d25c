/*
 * Unity asset listing BCR_List_Vehicle_Decolate rows: id, names, category, gold price, a bonus
 * given as type, amount and attribute, and an asset name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BCR_List_Vehicle_Decolate
{
    public int id;
    public string gm_name;
    public string key_name;
    public int category;
    public int gold_pay;
    public int bonus_type;
    public int bonus_amount;
    public int bonus_attribute;
    public string asset;
}

public class BCR_List_Vehicle_DecolateData : ScriptableObject
{
    public List<BCR_List_Vehicle_Decolate> list;
}
