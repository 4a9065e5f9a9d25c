/// <summary>
/// Master photo record keyed by a long photo_id, passed to Photo.InitUserData by
/// StagePhoto.UpdateUserPhoto.
/// </summary>
public class PhotoMaster : MasterDataBase
{
    public long photo_id { get; set; }
    public int type { get; set; }
    public int voice_release_lv { get; set; }
    public int serial_no { get; set; }
    public string attribute { get; set; }
    public int stage { get; set; }
    public int area { get; set; }
    public int clear_type { get; set; }
    public string voice_name { get; set; }
}
