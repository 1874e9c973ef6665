using System;
using System.Collections.Generic;

namespace Core.Http
{
  /// <summary>
  /// Reads query strings. With plusAsSpace a '+' decodes to a space, as in form bodies.
  /// </summary>
  public static class UriUtil
  {
    public static string Decode(string text, bool plusAsSpace)
    {
      if (text == null)
        return null;
      return Uri.UnescapeDataString(plusAsSpace ? text.Replace('+', ' ') : text);
    }

    /// <summary>
    /// Reads the arguments after the first '?' (the whole text when there is none); a later
    /// argument of the same name wins, an argument without '=' has an empty value.
    /// </summary>
    public static Dictionary<string, string> ParseQueryString(string uri, bool plusAsSpace)
    {
      var result = new Dictionary<string, string>();
      if (string.IsNullOrEmpty(uri))
        return result;
      var start = uri.IndexOf('?');
      var query = start >= 0 ? uri.Substring(start + 1) : uri;
      var fragment = query.IndexOf('#');
      if (fragment >= 0)
        query = query.Substring(0, fragment);
      foreach (var argument in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
      {
        var equals = argument.IndexOf('=');
        var key = equals >= 0 ? argument.Substring(0, equals) : argument;
        var value = equals >= 0 ? argument.Substring(equals + 1) : string.Empty;
        result[Decode(key, plusAsSpace)] = Decode(value, plusAsSpace);
      }
      return result;
    }
  }
}
