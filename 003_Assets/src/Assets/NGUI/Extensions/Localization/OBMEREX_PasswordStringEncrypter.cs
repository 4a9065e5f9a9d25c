/*
 * Encrypts a string to Base64 text and decrypts it back with Rijndael. The key and IV are both
 * read from one PBKDF2 (Rfc2898DeriveBytes) stream built from a password and salt. EncryptString
 * and DecryptString each create the algorithm with its default sizes, call
 * GenerateKeyFromPassword, then run a single TransformFinalBlock. Decryption therefore works only
 * with the same salt and password used to encrypt.
 */
using System;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// パスワードとソルトから生成したキーで文字列を暗号化・復号します
/// </summary>
public class OBMEREX_PasswordStringEncrypter
{

    /// <summary>
    /// encrypt
    /// </summary>
    /// <param name="sourceString"></param>
    /// <param name="saltString"></param>
    /// <param name="password"></param>
    /// <returns></returns>
    public static string EncryptString(string sourceString, string saltString, string password)
    {
        // The default 256-bit key and 128-bit block sizes set how many bytes
        // GenerateKeyFromPassword reads: 32 for the key and 16 for the IV.
        RijndaelManaged encryptAlgorithm = new RijndaelManaged();
        byte[] key, iv;

        GenerateKeyFromPassword(saltString, password, encryptAlgorithm.KeySize, out key, encryptAlgorithm.BlockSize, out iv);

        encryptAlgorithm.Key = key;
        encryptAlgorithm.IV = iv;

        byte[] sourceBuffer = Encoding.UTF8.GetBytes(sourceString);
        ICryptoTransform encryptor = encryptAlgorithm.CreateEncryptor();
        // Padding rounds the UTF-8 bytes up to whole 16-byte blocks, so a 5-byte string becomes
        // one 16-byte block, which is 24 Base64 characters.
        byte[] ret = encryptor.TransformFinalBlock(sourceBuffer, 0, sourceBuffer.Length);
        encryptor.Dispose();

        return Convert.ToBase64String(ret);
    }

    /// <summary>
    /// decrypt
    /// </summary>
    public static string DecryptString(string sourceString, string saltString, string password)
    {
        RijndaelManaged decryptAlgorithm = new RijndaelManaged();
        byte[] key, iv;

        GenerateKeyFromPassword(saltString, password, decryptAlgorithm.KeySize, out key, decryptAlgorithm.BlockSize, out iv);

        decryptAlgorithm.Key = key;
        decryptAlgorithm.IV = iv;

        // The input must be Base64 text produced by EncryptString, since FromBase64String throws
        // on anything else.
        byte[] sourceBuffer = Convert.FromBase64String(sourceString);
        ICryptoTransform decryptor = decryptAlgorithm.CreateDecryptor();
        byte[] ret = decryptor.TransformFinalBlock(sourceBuffer, 0, sourceBuffer.Length);
        decryptor.Dispose();

        return Encoding.UTF8.GetString(ret);
    }

    /// <summary>
    /// generate key
    /// </summary>
    /// <param name="saltString"></param>
    /// <param name="password"></param>
    /// <param name="keySize"></param>
    /// <param name="blockSize"></param>
    /// <param name="key"></param>
    /// <param name="iv"></param>
    private static void GenerateKeyFromPassword(string saltString, string password, int keySize, out byte[] key, int blockSize, out byte[] iv)
    {
        byte[] salt = Encoding.UTF8.GetBytes(saltString);
        // The salt's UTF-8 form must be at least 8 bytes or this constructor throws; equal
        // password and salt always give the same key and IV, so equal plaintexts encrypt to equal
        // output.
        Rfc2898DeriveBytes keyGenerator = new Rfc2898DeriveBytes(password, salt);
        keyGenerator.IterationCount = 1000;

        key = keyGenerator.GetBytes(keySize / 8);
        // The IV is read after the key from the same stream; swapping the two reads would change
        // both values and stop earlier output from decrypting.
        iv = keyGenerator.GetBytes(blockSize / 8);
    }
}
