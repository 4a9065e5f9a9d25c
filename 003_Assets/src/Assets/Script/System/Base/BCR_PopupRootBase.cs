using UnityEngine;

/// <summary>
/// ポップアップの基底クラス.
/// </summary>
public class BCR_PopupRootBase : OBMEREX_PopupController
{
}
