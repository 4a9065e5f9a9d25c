/*
 * Plain data for one achievement medal: progress count, condition, rank, time limit and reward
 * details. The constructor creates RewardItem so that it starts out non-null.
 */
using System;

public class Medal
{
    public Medal()
    {
        // The reward starts as an empty Item with ItemId 0. Callers fill it later, for example
        // through SetItemData.
        RewardItem = new Item();
    }

    public int AchId { get; set; }

    public string AchName{ get; set; }

    public int AchIconId { get; set; }

    public int Rank { get; set; }

    public int NowCnt{ get; set; }

    public int Condition { get; set; }

    public DateTime LimitTime { get; set; }

    public bool IsRequire { get; set; }

    public int RewardCategory { get; set; }

    public Item RewardItem { get; set; }

    public long RewardPhotoId{ get; set; }

    public string Description { get; set; }

    public bool IsChecked { get; set; }

    public int NextAchId { get; set; }

    public int GroupId { get; set; }

    public int RemainTime { get; set; }
}
