/// <summary>
/// TPSパラメータ（BCR_List_TPS_Params.category の値）の種類.
/// </summary>
public enum BCR_Define_TPS_ParamsCategory
{
}
