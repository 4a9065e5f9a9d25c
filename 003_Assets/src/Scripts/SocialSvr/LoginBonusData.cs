/*
 * Describes a login-bonus campaign, with its period kept both as strings and as DateTime values,
 * and BonusItemListData entries for its items, each tied to a stamp number.
 */
using System;

public class LoginBonusData
{
    public string name;
    public string date_start;
    public string date_end;
    public int cnt = 0;
    public int sheet = 0;
    public BonusItemListData[] item;
    public DateTime dt_date_start;
    public DateTime dt_date_end;
}

public class BonusItemListData
{
    public int stamp = 0;
    public int item_type = 0;
    public int item_id = 0;
    public int item_num = 0;
    public int lv = 0;
}
