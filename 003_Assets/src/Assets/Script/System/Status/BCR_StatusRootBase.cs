/// <summary>
/// ステータス画面の基底クラス.
/// </summary>
public class BCR_StatusRootBase : BCR_StatusRootAnimationBase
{
}
