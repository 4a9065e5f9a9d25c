using UnityEngine;

/// <summary>
/// アセット管理.
/// </summary>
public class BCR_AssetManager : OBMEREX_AssetManager
{
}
