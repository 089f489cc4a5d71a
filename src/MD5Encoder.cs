using System.Security.Cryptography;
using System.Text;

public static class MD5Encoder {
	/// <summary>The MD5 of a fresh GUID, as 32 lower-case hex digits.</summary>
	public static string GenerateUniqueID () {
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(System.Guid.NewGuid().ToString()));
		return System.Convert.ToHexStringLower(hash);
	}
}
