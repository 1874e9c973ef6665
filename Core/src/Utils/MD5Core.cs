using System.Security.Cryptography;
using System.Text;

namespace Core.Utils
{
  /// <summary>
  /// MD5 digests as upper-case hex strings, for cache keys and signatures.
  /// </summary>
  public static class MD5Core
  {
    public static string GetHashString(string input)
    {
      return GetHashString(Encoding.UTF8.GetBytes(input ?? string.Empty));
    }

    public static string GetHashString(byte[] input)
    {
      using (var md5 = MD5.Create())
      {
        var hash = md5.ComputeHash(input);
        var builder = new StringBuilder(hash.Length * 2);
        foreach (var b in hash)
          builder.Append(b.ToString("X2"));
        return builder.ToString();
      }
    }
  }
}
