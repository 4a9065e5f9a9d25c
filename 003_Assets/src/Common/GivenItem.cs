/// <summary>
/// Item with an added category number and a photo id.
/// </summary>
public class GivenItem : Item
{
    public int Category { get; set; }

    public long PhotoId{ get; set; }
}
