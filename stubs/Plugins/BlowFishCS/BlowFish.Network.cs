// Replacement for the BlowFishCS library (not served): CBC mode on BouncyCastle's BlowfishEngine, in BlowFishCS's text form (hex of the 8-byte IV, then hex of the zero-padded cipher blocks).
using System;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace BlowFishCS
{
	public partial class BlowFish
	{
		// 新しいランダムな IV で暗号化し、IV の 16 進の後に暗号文の 16 進を続ける
		public string Encrypt_CBC(string plainText)
		{
			byte[] iv = RandomNumberGenerator.GetBytes(8);
			return Convert.ToHexStringLower(iv) + Convert.ToHexStringLower(RunCbc(true, iv, Encoding.UTF8.GetBytes(plainText)));
		}

		// 先頭 16 文字の IV で復号し、詰めた 0 を取り除く
		public string Decrypt_CBC(string cipherText)
		{
			byte[] iv = Convert.FromHexString(cipherText.Substring(0, 16));
			byte[] data = RunCbc(false, iv, Convert.FromHexString(cipherText.Substring(16)));
			int len = data.Length;
			while (len > 0 && data[len - 1] == 0) len--;
			return Encoding.UTF8.GetString(data, 0, len);
		}

		// 最後のブロックを 0 で埋め、8 バイトずつ前のブロックと XOR して処理する
		byte[] RunCbc(bool encrypt, byte[] iv, byte[] input)
		{
			BlowfishEngine engine = new BlowfishEngine();
			engine.Init(encrypt, new KeyParameter(key));
			byte[] data = new byte[(input.Length + 7) / 8 * 8];
			Buffer.BlockCopy(input, 0, data, 0, input.Length);
			byte[] prev = (byte[])iv.Clone();
			byte[] block = new byte[8];
			for (int i = 0; i < data.Length; i += 8)
			{
				if (encrypt)
				{
					for (int j = 0; j < 8; j++) data[i + j] ^= prev[j];
					engine.ProcessBlock(data, i, data, i);
					Buffer.BlockCopy(data, i, prev, 0, 8);
				}
				else
				{
					Buffer.BlockCopy(data, i, block, 0, 8);
					engine.ProcessBlock(data, i, data, i);
					for (int j = 0; j < 8; j++) data[i + j] ^= prev[j];
					Buffer.BlockCopy(block, 0, prev, 0, 8);
				}
			}
			return data;
		}
	}
}
