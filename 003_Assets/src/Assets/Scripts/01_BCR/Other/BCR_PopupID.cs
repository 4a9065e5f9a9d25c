/// <summary>
/// BCR_PopupFactoryで開くポップアップ
/// </summary>
public enum BCR_PopupID
{
    Popup003,
    Popup004,
    Popup005,
}
