/// <summary>
/// アセットリクエスト（OBMEREX_AssetManager.LoadAssetの戻り値）
/// </summary>
public interface OBMEREX_AssetRequest
{
    bool IsDone();
    bool IsError();
    float GetProgress();
    /// <summary>
    /// The loaded object is typed as UnityEngine.Object, so callers cast it.
    /// </summary>
    UnityEngine.Object GetAsset();
    void UnloadRequest();
}
