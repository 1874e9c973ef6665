/*
 * Builds a query string in a StringBuilder seeded with the uri. The first argument gets '?' and
 * later ones get '&', and the first gets '&' too when the uri already holds a '?'. The static
 * Build overloads take arguments from a dictionary, a sequence of string pairs or reflection over
 * an object, and return the text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Core.Http
{
  /// <summary>
  /// Appends key=value arguments to a uri (or builds a bare query when no uri is given). Keys and
  /// values are percent-encoded, a space as '+' when spaceAsPlus is set (form bodies) and as %20
  /// otherwise; null values are left out.
  /// </summary>
  public class UriQueryBuilder : IDisposable
  {
    private readonly StringBuilder _builder;
    private readonly bool _spaceAsPlus;
    private bool _hasArguments;

    public UriQueryBuilder(string uri, bool spaceAsPlus = false)
    {
      _builder = new StringBuilder(uri ?? string.Empty);
      _spaceAsPlus = spaceAsPlus;
      // A uri that already holds '?' continues its query: "p?x=1" plus a=2 gives "p?x=1&a=2".
      _hasArguments = uri != null && uri.IndexOf('?') >= 0;
    }

    public UriQueryBuilder AppendArgument(string key, object value)
    {
      if (value == null)
        return this;
      // Sequences other than strings repeat the key for each item, so ids = {1, 2} gives
      // "ids=1&ids=2"; null items are skipped.
      if (value is IEnumerable values && !(value is string))
      {
        foreach (var item in values)
          AppendArgument(key, item);
        return this;
      }

      // With no uri and no arguments yet, nothing is put in front, so a bare query starts as
      // "a=1".
      if (_builder.Length > 0 || _hasArguments)
        _builder.Append(_hasArguments ? '&' : '?');
      _hasArguments = true;
      _builder.Append(Encode(key)).Append('=').Append(Encode(Format(value)));
      return this;
    }

    public UriQueryBuilder AppendArgumentIf(bool condition, string key, object value)
    {
      return condition ? AppendArgument(key, value) : this;
    }

    public string Build()
    {
      return _builder.ToString();
    }

    public override string ToString()
    {
      return Build();
    }

    public void Dispose()
    {
      // After Dispose the builder is empty, so Build returns an empty string.
      _builder.Clear();
    }

    public static string Build(IEnumerable<KeyValuePair<string, string>> arguments, bool spaceAsPlus)
    {
      return Build(null, arguments, spaceAsPlus);
    }

    public static string Build(object arguments, bool spaceAsPlus)
    {
      return Build(null, arguments, spaceAsPlus);
    }

    /// <summary>
    /// Takes the arguments from a dictionary, or else from the public fields and properties of
    /// the object.
    /// </summary>
    public static string Build(string uri, object arguments, bool spaceAsPlus)
    {
      var builder = new UriQueryBuilder(uri, spaceAsPlus);
      if (arguments is IDictionary dictionary)
      {
        foreach (DictionaryEntry entry in dictionary)
          builder.AppendArgument(Convert.ToString(entry.Key, CultureInfo.InvariantCulture), entry.Value);
      }
      else if (arguments is IEnumerable<KeyValuePair<string, string>> pairs)
      {
        foreach (var pair in pairs)
          builder.AppendArgument(pair.Key, pair.Value);
      }
      else if (arguments != null)
      {
        var type = arguments.GetType();
        // Fields are appended before properties.
        foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
          builder.AppendArgument(field.Name, field.GetValue(arguments));
        foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
          // Indexers and write-only properties are skipped, since they cannot be read without
          // arguments.
          if (property.CanRead && property.GetIndexParameters().Length == 0)
            builder.AppendArgument(property.Name, property.GetValue(arguments));
        }
      }

      return builder.Build();
    }

    private string Encode(string text)
    {
      var escaped = Uri.EscapeDataString(text);
      // EscapeDataString gives %20 for a space and escapes a literal '+', so any '+' produced here
      // always stands for a space.
      return _spaceAsPlus ? escaped.Replace("%20", "+") : escaped;
    }

    private static string Format(object value)
    {
      // Booleans are lowercased because Convert.ToString would give "True". Other values use the
      // invariant culture, so 1.5 stays "1.5".
      if (value is bool flag)
        return flag ? "true" : "false";
      return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
  }
}
