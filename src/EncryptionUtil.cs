// The game's own EncryptionUtil: DES of the saved values and master files.
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// DES (CBC, PKCS7) of strings and ints. The key and IV are 8 ASCII characters; the cipher text
/// is Base64, so it can be kept in PlayerPrefs, a file or a header.
/// </summary>
public static class EncryptionUtil
{

	public static string Seckey()
	{
		return "k7Rw2pQz";
	}

	public static string Ivkey()
	{
		return "m4Tx9bLe";
	}

	public static string DesEncryption_string(string plain, string key, string iv)
	{
		byte[] data = Encoding.UTF8.GetBytes(plain);
		using (DES des = DES.Create())
		{
			des.Mode = CipherMode.CBC;
			des.Padding = PaddingMode.PKCS7;
			using (ICryptoTransform encryptor = des.CreateEncryptor(Encoding.ASCII.GetBytes(key), Encoding.ASCII.GetBytes(iv)))
			{
				return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
			}
		}
	}

	public static string DesDecryption_String(string cipher, string key, string iv)
	{
		byte[] data = Convert.FromBase64String(cipher);
		using (DES des = DES.Create())
		{
			des.Mode = CipherMode.CBC;
			des.Padding = PaddingMode.PKCS7;
			using (ICryptoTransform decryptor = des.CreateDecryptor(Encoding.ASCII.GetBytes(key), Encoding.ASCII.GetBytes(iv)))
			{
				return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
			}
		}
	}

	public static string DesEncryption_int(int value, string key, string iv)
	{
		return DesEncryption_string(value.ToString(), key, iv);
	}

	/// <summary>
	/// Nothing saved yet (null or empty) reads as 0.
	/// </summary>
	public static int DesDecryption_int(string cipher, string key, string iv)
	{
		if (string.IsNullOrEmpty(cipher))
		{
			return 0;
		}
		return int.Parse(DesDecryption_String(cipher, key, iv));
	}

	/// <summary>
	/// Used for the device UUID that goes to the server in every request's header.
	/// </summary>
	public static string Encryption(string plain)
	{
		return DesEncryption_string(plain, Seckey(), Ivkey());
	}
}
