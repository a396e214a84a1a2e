using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Helpers of the SDK parts (voice chat, map): bit masks, MD5 names and folders.
/// </summary>
public static partial class Util
{
    public static int BitLshift(int value, int shift)
    {
        return value << shift;
    }

    /// <summary>
    /// The MD5 of the text's UTF-8 bytes, as 32 lower-case hex digits.
    /// </summary>
    public static string md5(string source)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(source));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }

    public static bool IsDirectoryExist(string path)
    {
        return Directory.Exists(path);
    }

    public static void CreateDirectory(string path)
    {
        Directory.CreateDirectory(path);
    }
}
