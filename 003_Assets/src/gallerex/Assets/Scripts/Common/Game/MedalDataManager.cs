/*
 * Keeps medal data parsed from server JSON in three lists of CategoryMedal: all, completed and
 * new. _SetCategoryMedals rebuilds each list from scratch, grouping the array's entries by their
 * "type" field and adding one Medal per entry. UpdateUserMedals and UpdateAchieveMedals both fill
 * the all-medals list, so whichever runs later replaces the other's data. Fields missing from an
 * entry become 0 or empty text, and a missing limit time becomes DateTime.MaxValue.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 実績（メダル）のデータマネージャ
/// 実績はカテゴリ（MEDAL_CATEGORY_ID、JSONの type）ごとにまとめて持つ
/// </summary>
public class MedalDataManager : Singleton<MedalDataManager>
{
    /// <summary>全ての実績</summary>
    List<CategoryMedal> allMedalData = new List<CategoryMedal>();
    /// <summary>達成した実績</summary>
    List<CategoryMedal> allCompleteMedalData = new List<CategoryMedal>();
    /// <summary>新しく出た実績</summary>
    List<CategoryMedal> allNewMedalData = new List<CategoryMedal>();

    /// <summary>
    /// These properties return the live lists, so callers see later rebuilds and can change the
    /// lists themselves.
    /// </summary>
    public List<CategoryMedal> AllMedalData { get { return allMedalData; } }
    public List<CategoryMedal> AllCompleteMedalData { get { return allCompleteMedalData; } }
    public List<CategoryMedal> AllNewMedalData { get { return allNewMedalData; } }

    /// <summary>
    /// カテゴリの実績
    /// </summary>
    public CategoryMedal GetCategoryMedal(int categoryId)
    {
        // Returns the first category with that id, or null.
        return allMedalData.Find((cm) => cm.CategoryId == categoryId);
    }

    /// <summary>
    /// ユーザーの実績（user_mdeal）
    /// </summary>
    public void UpdateUserMedals(JSONObject json)
    {
        _SetCategoryMedals(allMedalData, json);
    }

    /// <summary>
    /// 実績一覧（achieve_medal）
    /// </summary>
    public void UpdateAchieveMedals(JSONObject json)
    {
        _SetCategoryMedals(allMedalData, json);
    }

    /// <summary>
    /// 達成した実績（complete_medal）
    /// </summary>
    public void UpdateCompleteMedals(JSONObject json)
    {
        _SetCategoryMedals(allCompleteMedalData, json);
    }

    /// <summary>
    /// 新しく出た実績（new_medal）
    /// </summary>
    public void UpdateNewMedals(JSONObject json)
    {
        _SetCategoryMedals(allNewMedalData, json);
    }

    /// <summary>
    /// 実績の配列をカテゴリごとに分けて入れ直す
    /// </summary>
    void _SetCategoryMedals(List<CategoryMedal> categoryList, JSONObject json)
    {
        // Cleared before the check, so failing JSON leaves the list empty.
        categoryList.Clear();

        if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
            return;

        for (int i = 0; i < json.list.Count; i++)
        {
            JSONObject data = (JSONObject)json.list[i];
            int categoryId = int.Parse(data.GetField("type").ToString());
            // Categories are created in order of first appearance; for example, types 2, 5, 2 give
            // two categories, with category 2 holding the first and third medals.
            CategoryMedal categoryMedal = categoryList.Find((cm) => cm.CategoryId == categoryId);
            if (categoryMedal == null)
            {
                categoryMedal = new CategoryMedal();
                categoryMedal.CategoryId = categoryId;
                categoryList.Add(categoryMedal);
            }
            categoryMedal.AddMedal(_ParseMedal(data));
        }
    }

    /// <summary>
    /// 実績１件（実績条件マスターの項目とユーザーの達成状況）
    /// </summary>
    Medal _ParseMedal(JSONObject data)
    {
        Medal medal = new Medal();
        medal.AchId = _GetInt(data, "ach_id");
        medal.GroupId = _GetInt(data, "ach_group_id");
        medal.AchName = _GetString(data, "name_ja");
        medal.Description = _GetString(data, "description_ja");
        medal.Rank = _GetInt(data, "rank");
        medal.Condition = _GetInt(data, "condition");
        medal.NowCnt = _GetInt(data, "now_cnt");
        medal.NextAchId = _GetInt(data, "next_ach_id");
        medal.RemainTime = _GetInt(data, "remain_time");
        // Any non-zero is_require counts as true.
        medal.IsRequire = _GetInt(data, "is_require") != 0;
        // Without a limit_time field the limit is DateTime.MaxValue, which is later than any
        // parsed time.
        medal.LimitTime = DateTime.MaxValue;
        if (data.HasField("limit_time"))
        {
            // DateTime.Parse uses the current culture and throws on text it cannot read.
            medal.LimitTime = DateTime.Parse(data.GetField("limit_time").ToString());
        }

        // 報酬（カテゴリがフォトの時は報酬IDがフォトID）
        medal.RewardCategory = _GetInt(data, "reward_category");
        if (medal.RewardCategory == (int)PRESENTCATEGORY.PHOTO)
        {
            medal.RewardPhotoId = _GetLong(data, "reward_id");
            // This uses the same id 1006 and count 1 as ItemDataManager's photo entries.
            medal.RewardItem.SetItemData(1006, 1);
        }
        else
        {
            // The non-photo reward id is read as a long and cast to int.
            medal.RewardItem.SetItemData((int)_GetLong(data, "reward_id"), _GetInt(data, "reward_num"));
        }
        return medal;
    }

    int _GetInt(JSONObject data, string name)
    {
        // A missing field gives 0, and a present one must parse, or int.Parse throws.
        return data.HasField(name) ? int.Parse(data.GetField(name).ToString()) : 0;
    }

    long _GetLong(JSONObject data, string name)
    {
        // Same rule as _GetInt, but the value is read as a long.
        return data.HasField(name) ? long.Parse(data.GetField(name).ToString()) : 0;
    }

    string _GetString(JSONObject data, string name)
    {
        // A missing field gives an empty string rather than null.
        return data.HasField(name) ? data.GetField(name).ToString() : string.Empty;
    }
}
