namespace lornerex.App;

using System;
using System.Collections.Generic;

/// <summary>
/// "key=value" pairs read from one text, pairs separated by the given character. A key given twice
/// keeps its last value; keys match case-insensitively.
/// </summary>
public class ParameterList
{
    private readonly Dictionary<string, string> items = new(StringComparer.OrdinalIgnoreCase);

    public ParameterList(string text, char separator)
    {
        if (string.IsNullOrEmpty(text)) return;
        foreach (string part in text.Split(separator, StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = part.IndexOf('=');
            if (eq <= 0) continue;
            items[part.Substring(0, eq).Trim()] = part.Substring(eq + 1);
        }
    }

    public string Get(string key, string defaultValue) => items.TryGetValue(key, out var v) ? v : defaultValue;

    public Dictionary<string, string> ToDictionary() => new(items, StringComparer.OrdinalIgnoreCase);
}
