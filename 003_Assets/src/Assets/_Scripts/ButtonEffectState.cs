/// <summary>
/// ボタン演出の状態
/// </summary>
public enum ButtonEffectState
{
    WAIT,       //待機
    PUSH,       //押している
    CANSEL,     //押したまま外れた
    OK,         //クリックした
    CLICKEND,   //クリック演出の終了
}
