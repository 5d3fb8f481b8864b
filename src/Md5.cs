using System.Security.Cryptography;
using System.Text;

public static class Md5
{
	/// <summary>
	/// Lowercase hex MD5 of the string's UTF-8 bytes, as PHP's md5() gives it.
	/// </summary>
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] hashBytes = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt ?? string.Empty));

		var hashString = new StringBuilder(hashBytes.Length * 2);
		foreach (byte b in hashBytes)
		{
			hashString.Append(b.ToString("x2"));
		}
		return hashString.ToString();
	}
}
