/*
 * Serializable container of string fields describing one purchase transaction: its identifiers,
 * receipt and signature, registration and environment details, and the product ids being purchased
 * and consumed. It has no behaviour beyond a parameterless constructor.
 */
using System;

/// <summary>
/// バイナリデータ保存用のデータフォーマット
/// </summary>
/// 
[Serializable]
public class BinSaveData
{
    public string app_id;
    public string user_id;
    public string transaction;
    public string signature;
    public string receipt ;
    public string regist_date;
    public string coin;
    public string service;
    public string env;

    public string purchase_product_id;
    public string consume_product_id;

    public BinSaveData()
    {
    }
}
