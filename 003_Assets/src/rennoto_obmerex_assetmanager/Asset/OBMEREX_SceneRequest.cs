/// <summary>
/// シーンリクエスト（OBMEREX_AssetManager.LoadSceneの戻り値）
/// </summary>
public interface OBMEREX_SceneRequest
{
    bool IsDone();
    bool IsError();
    /// <summary>
    /// Progress reported by each implementation; no range is fixed here.
    /// </summary>
    float GetProgress();
}
