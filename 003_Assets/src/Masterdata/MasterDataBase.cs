/// <summary>
/// Empty base class. Each master record class here derives from it.
/// </summary>
public class MasterDataBase
{
}
