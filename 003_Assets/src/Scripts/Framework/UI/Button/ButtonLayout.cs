namespace BCR.Button.RootLayout
{
    /// <summary>
    /// パネルが並べるボタンの生成データ（インスペクターで設定）
    /// </summary>
    [System.Serializable]
    public class ButtonLayout
    {
    }
}
