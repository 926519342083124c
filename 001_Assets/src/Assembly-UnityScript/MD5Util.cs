/// <summary>
/// Hashes strings with MD5 and returns the digest as text; GetSign appends a key from Environment
/// to a receipt before hashing it.
/// </summary>
[System.Serializable]
public class MD5Util : UnityEngine.MonoBehaviour {
    public MD5Util() {
    }
    public static string Encode(string rawString) {
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(rawString));
        string hash = string.Empty;
        // Each of the 16 digest bytes becomes two lowercase hex digits, padded with a leading
        // zero, giving 32 characters; e.g. byte 10 gives 0a.
        for (int i = 0; i < 16; i++) hash += hashBytes[i].ToString("x").PadLeft(2, '0');
        return hash;
    }
    public static string GetSign(string receipt) => Encode(receipt + Environment.API_MD5_KEY);
}
