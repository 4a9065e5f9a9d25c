// Replacement for the BlowFishCS library (not served): hands the Blowfish cipher on to BouncyCastle's BlowfishEngine (ECB, zero-padded 8-byte blocks).
using System;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace BlowFishCS
{
	public partial class BlowFish
	{
		readonly byte[] key;

		// 鍵は 16 進文字列。16 進として読めなければ UTF-8 のバイト列を鍵にする
		public BlowFish(string key)
		{
			try { this.key = Convert.FromHexString(key); }
			catch (FormatException) { this.key = Encoding.UTF8.GetBytes(key); }
		}

		public string Encrypt_ECB(string plainText) => Convert.ToHexStringLower(Encrypt_ECB(Encoding.UTF8.GetBytes(plainText)));
		// 文字列で返すときだけ、詰めた 0 を取り除く
		public string Decrypt_ECB(string hexCipherText) => Encoding.UTF8.GetString(Decrypt_ECB(Convert.FromHexString(hexCipherText))).TrimEnd('\0');
		public byte[] Encrypt_ECB(byte[] plain) => Run(true, plain);
		public byte[] Decrypt_ECB(byte[] cipher) => Run(false, cipher);

		// 最後のブロックを 0 で埋めて 8 バイトずつ処理する
		byte[] Run(bool encrypt, byte[] input)
		{
			BlowfishEngine engine = new BlowfishEngine();
			engine.Init(encrypt, new KeyParameter(key));
			byte[] data = new byte[(input.Length + 7) / 8 * 8];
			Buffer.BlockCopy(input, 0, data, 0, input.Length);
			for (int i = 0; i < data.Length; i += 8)
				engine.ProcessBlock(data, i, data, i);
			return data;
		}
	}
}
