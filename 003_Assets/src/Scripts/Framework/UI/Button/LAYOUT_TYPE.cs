namespace BCR.Button.RootLayout
{
    /// <summary>
    /// ボタンのレイアウト
    /// </summary>
    public enum LAYOUT_TYPE
    {
        NONE,
    }
}
