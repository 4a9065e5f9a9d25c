/*
 * Stores strings in PlayerPrefs together with an MD5 check built from the type, a fixed key, one
 * key picked from keys and the value. SetString writes the value, the check under
 * key+"_encryption_check" and the chosen index under key+"_used_key". GetString recomputes the
 * check with that index and returns the value only on a match. keys must be assigned before either
 * call.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 改竄チェック付きのPlayerPrefs.
/// 値と一緒に、keysから選んだ鍵で作ったMD5のチェック値を保存し、読み込み時に照合する.
/// </summary>
public static class OBMEREX_EncryptedPlayerPrefs
{
    // チェック値に混ぜる固定の鍵
    private const string privateKey = "OBMEREX_PRIVATE_KEY_PLACEHOLDER";

    // チェック値に使う鍵の候補（保存ごとにどれかを選ぶ）
    public static string[] keys;

    /// <summary>
    /// Returns the 16-byte digest as 32 lowercase hex characters.
    /// </summary>
    private static string Md5(string strToEncrypt)
    {
        byte[] hashBytes;
        using (MD5 md5 = MD5.Create())
        {
            hashBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(strToEncrypt));
        }
        StringBuilder hashString = new StringBuilder();
        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString.Append(hashBytes[i].ToString("x2"));
        }
        return hashString.ToString();
    }

    private static void SaveEncryption(string key, string type, string value)
    {
        // Integer Random.Range excludes its upper bound, so the index stays within keys.
        int keyIndex = Random.Range(0, keys.Length);
        string secretKey = keys[keyIndex];
        string check = Md5(type + "_" + privateKey + "_" + secretKey + "_" + value);
        PlayerPrefs.SetString(key + "_encryption_check", check);
        PlayerPrefs.SetInt(key + "_used_key", keyIndex);
    }

    private static bool CheckEncryption(string key, string type, string value)
    {
        // GetInt gives 0 when no index was saved, so an unsaved key is checked with keys[0] and
        // then fails on the missing check string.
        int keyIndex = PlayerPrefs.GetInt(key + "_used_key");
        if (keyIndex < 0 || keyIndex >= keys.Length)
        {
            return false;
        }
        string secretKey = keys[keyIndex];
        string check = Md5(type + "_" + privateKey + "_" + secretKey + "_" + value);
        if (!PlayerPrefs.HasKey(key + "_encryption_check"))
        {
            return false;
        }
        string storedCheck = PlayerPrefs.GetString(key + "_encryption_check");
        return storedCheck == check;
    }

    public static bool HasKey(string key)
    {
        // Only the value's own entry is tested, so true does not mean GetString will pass the
        // check.
        return PlayerPrefs.HasKey(key);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        SaveEncryption(key, "string", value);
    }

    /// <summary>
    /// 値を読む. チェック値が合わない（改竄された）ときは空文字.
    /// </summary>
    public static string GetString(string key)
    {
        string value = PlayerPrefs.GetString(key);
        if (!CheckEncryption(key, "string", value))
        {
            return string.Empty;
        }
        return value;
    }
}
