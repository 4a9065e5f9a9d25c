/*
 * Button-panel layout that holds its button creation list and whose LoadPanel sets the current
 * layout at once, without AnimationPlay.
 */
using System.Collections.Generic;
using BCR.Button.RootLayout;

/// <summary>
/// パネルのボタン群のレイアウト
/// </summary>
public class BCR_ButtonRootLayout : BCR_RootLayoutBase<LAYOUT_TYPE>
{
    private List<ButtonLayout> m_create = new List<ButtonLayout>();

    /// <summary>パネルのボタン生成データを受け取る.</summary>
    public void SetButtonCreateData( List<ButtonLayout> _create )
    {
        // Keeps the caller's list instance, not a copy.
        m_create = _create;
    }

    public void LoadPanel( LAYOUT_TYPE _type )
    {
        SetLayout( _type );
    }
}
