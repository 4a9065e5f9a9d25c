/// <summary>
/// Plain records of one area's stress and status, and of one mission's three clear counts with its
/// stage and area ids.
/// </summary>
public class UserArea
{
    public int AreaId { get; set; }

    public int AreaStress { get; set; }

    public int Status { get; set; }
}

public class UserMission
{
    public int MissionId { get; set; }

    public int BestClearNum { get; set; }

    public int NormalClearNum { get; set; }

    public int FailNum { get; set; }

    public int StageId { get; set; }

    public int AreaId { get; set; }
}
