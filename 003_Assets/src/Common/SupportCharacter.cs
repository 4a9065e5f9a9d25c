/// <summary>
/// Character whose CharacterId reads and writes the inherited ID. It has an unlock flag and an
/// unlock mission id. UnlockMissionName looks up that mission's master name each time it is read,
/// and SetDetailView looks up the CharacterMaster for CharacterId and passes it to its overload
/// only when one is found.
/// </summary>
public class SupportCharacter : Character
{
    public bool Unlocked{ get; set; }

    public int UnlockMissions{ get; set; }

    public int CharacterId
    {
        get { return ID; }
        set { ID = value; }
    }

    public string NameJa { get; private set; }
    public string UnlockMissionName
    {
        get
        {
            // Performs the master lookup twice. When no mission master exists for UnlockMissions,
            // it returns an empty string, not null.
            return Singleton<MasterDataManager>.Instance.GetMissionMaster(UnlockMissions) != null ? Singleton<MasterDataManager>.Instance.GetMissionMaster(UnlockMissions).name_ja : string.Empty;
        }
    }
    public string Belong { get; private set; }
    public int Age { get; private set; }
    public string BirthDay { get; private set; }
    public string Blood { get; private set; }

    /// <summary>
    /// アウトカム詳細表示に必要な初期データセット
    /// </summary>
    public void SetDetailView()
    {
        // A missing master record skips the overload silently.
        CharacterMaster chara = Singleton<MasterDataManager>.Instance.GetCharacterMaster(CharacterId);
        if (chara != null)
        {
            SetDetailView(chara);
        }
    }

    public void SetDetailView(CharacterMaster charaMaster)
    {
    }

    private void _init()
    {
    }
}
