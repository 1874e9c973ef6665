/*
 * Converts between dotted version strings and integers: dots are removed in one direction, and
 * digits are split back into major, two-digit minor and patch in the other.
 */
using System;

namespace BB.Features.Communication.Utils
{
  public static class VersionConverter
  {
    public static int ConvertToNumericFormat(string version)
    {
      // For example "1.23.4" becomes 1234; int.Parse throws FormatException if anything other than
      // digits remains.
      var onlyNumbers = version.Replace(".", string.Empty);
      return int.Parse(onlyNumbers);
    }

    public static string ConvertToTextFormat(int version)
    {
      // For 1234: patch is 4, minor is 123 % 100 = 23, major is 1, giving "1.23.4".
      int patch = version % 10;
      int minor = version / 10 % 100;
      int major = version / 1000;

      return $"{major}.{minor:D2}.{patch}";
    }
  }
}
