/// <summary>
/// パラメータ読み込みクラス（OBMEREX_Param_Loader）の共通インターフェース.
/// </summary>
public interface OBMEREX_IParam_Loader
{
}
