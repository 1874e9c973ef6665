/*
 * Returns the MD5 hash of a string as lowercase hex without dashes, padded to 32 characters, and
 * times the work through StopwatchHelper.
 */
using System;
using Core.Utils;

namespace BB.Features.Communication.Utils
{
  public static class MD5
  {
    public static string Hash(string strToEncrypt)
    {
      using (StopwatchHelper.Profile($"MD5 for {strToEncrypt.Length} bytes"))
      { 
        return MD5Core.GetHashString(strToEncrypt).PadLeft(32, '0').Replace("-", string.Empty).ToLowerInvariant();
      }
    }
  }
}
