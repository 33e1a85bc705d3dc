// Stand-in for the outside Common.Crypto library: AES from the framework,
// keyed by the key string.
using System.Security.Cryptography;
using System.Text;

namespace Common
{
	public class Crypto
	{
		public byte[] Encrypt(string key, byte[] data)
		{
			using (Aes aes = CryptoDevice.Keys.Make(key))
				return aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
		}

		public byte[] Decrypt(string key, byte[] data)
		{
			using (Aes aes = CryptoDevice.Keys.Make(key))
				return aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
		}
	}
}

namespace CryptoDevice
{
	static class Keys
	{
		public static Aes Make(string key)
		{
			byte[] k = Encoding.UTF8.GetBytes(key);
			Aes aes = Aes.Create();
			aes.Key = SHA256.Create().ComputeHash(k);
			aes.IV = MD5.Create().ComputeHash(k);
			return aes;
		}
	}
}
