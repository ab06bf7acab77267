/*
 * Builds a machine code as the uppercase hex MD5 of the machine name, processor count and OS
 * version, asks the game server to check it, and encrypts or decrypts strings with AES. CreateAes
 * turns any key string into a 256-bit key by SHA-256, so encoding and decoding must be given the
 * same key string; ciphertext is passed around as Base64.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 网络工具: 机器码检查与配置文件(Config/ServerCfg.xml)字段的AES加解密.
/// </summary>
public class JXNetUtils : object{
	// 配置文件字段加密用的密钥(配置文件格式所需, 不是授权码)
	public static string AESPrivateKey = "JXServerCfgFieldKey2013ConfigAES";

	// 机器码检查: 只有授权服务器回答通过时才为真
	public static bool MachineState
	{
		get
		{
			// Each read calls GameServer.Connect and checks again; the result is not cached.
			return GameServer.Connect(JXNetConfig.ipServer, JXNetConfig.portServer).CheckMachineCode(GetMachineCode());
		}
	}

	public static string GetMachineCode()
	{
		// The three values are joined without separators before hashing; the result is 32 hex
		// characters.
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + Environment.ProcessorCount + Environment.OSVersion));
		return Convert.ToHexString(hash);
	}

	private static Aes CreateAes(string key)
	{
		Aes aes = Aes.Create();
		// Hashing makes a key of any length usable as a 32-byte AES key.
		aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
		aes.Mode = CipherMode.ECB;
		aes.Padding = PaddingMode.PKCS7;
		return aes;
	}

	public static string AESEncodeString(string plain, string key)
	{
		using (Aes aes = CreateAes(key))
		{
			return Convert.ToBase64String(aes.EncryptEcb(Encoding.UTF8.GetBytes(plain), PaddingMode.PKCS7));
		}
	}

	public static string AESDecodeString(string cipher, string key)
	{
		using (Aes aes = CreateAes(key))
		{
			// FromBase64String throws on malformed text, and a wrong key usually fails the padding
			// check with a CryptographicException.
			return Encoding.UTF8.GetString(aes.DecryptEcb(Convert.FromBase64String(cipher), PaddingMode.PKCS7));
		}
	}
}
