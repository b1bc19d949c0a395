using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Verification hashes for the score server.
/// </summary>
public class Md5 {

	/// <summary>
	/// Lower-case hex MD5 of the string's UTF-8 bytes.
	/// </summary>
	public static string Md5Sum(string strToEncrypt) {
		byte[] hashBytes = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
		string hashString = "";
		foreach (byte b in hashBytes)
			hashString += b.ToString("x2");
		return hashString;
	}
}
