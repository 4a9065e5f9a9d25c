/*
 * Collects Medal objects under one category id. MedalList exposes the live internal list, so
 * changes through it and through AddMedal are shared.
 */
using System.Collections.Generic;

public class CategoryMedal
{
    private List<Medal> medalList= new List<Medal>();

    public int CategoryId { get; set; }

    public List<Medal> MedalList
    {
        get
        {
            return medalList;
        }
    }

    public Medal GetMedal(int achId)
    {
        // Returns the first medal with that AchId, or null when none matches.
        return medalList.Find((medal) => medal.AchId == achId);
    }

    public void AddMedal(Medal medal)
    {
        medalList.Add(medal);
    }
}
