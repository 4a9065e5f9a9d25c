/// <summary>
/// Item with an added photo id and a serial type string.
/// </summary>
public class SerialItem:Item
{
    public long PhotoId{ get; set; }

    private string serialType;

    public string SerialType
    {
        get { return serialType; }
        set { serialType = value; }
    }
}
