/// <summary>
/// Pairs an order string with a flag saying whether it is cleared.
/// </summary>
public class MissionOrdere
{
    public string OrderStr { get; set; }

    public bool IsClear { get; set; }
}
