using System;
using System.Text;
using System.Security.Cryptography;

[UnityEngine.NotRenamed]
[UnityEngine.NotConverted]
public static class MD5Wrapper
{
    [UnityEngine.NotRenamed]
    public static string Md5Sum(string strToEncrypt)
    {
        var ue = new UTF8Encoding();
        // A null input throws here, because UTF8Encoding.GetBytes rejects null.
        var bytes = ue.GetBytes(strToEncrypt);

        var md5 = new MD5CryptoServiceProvider();
        var hashBytes = md5.ComputeHash(bytes);

        var hashString = "";

        foreach (var item in hashBytes)
        {	
			const int otherBase = 16;  // hexa, convert to a hex (base 16) string
			
			// Each byte becomes lowercase hex without leading zeros, e.g. 10 gives "a" and then
			// "0a", so 16 bytes give 32 characters.
			string convertedItem = Convert.ToString(item, otherBase);
			// Pad each digit with leading zeros
        	hashString += convertedItem.PadLeft(2, '0');
        }
		
		// Ensure the overall hashString has 32 characters, padded with leading zeros
		hashString = hashString.PadLeft(32, '0');
		
        return hashString;
    }
}
