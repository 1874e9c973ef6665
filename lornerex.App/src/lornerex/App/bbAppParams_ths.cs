/*
 * Collects start-up parameters into one case-insensitive string map, filled from command-line
 * arguments and from a URI query string, and reads them back as string, int, bool or decimal with
 * a fallback default. Every read and write takes the same lock. When both loaders run, keys from
 * the later one overwrite earlier ones; bbApp loads args first and then the URI, so the URI wins
 * on a clash. A value that fails to convert is reported through bbApp.Progress, and the default is
 * returned.
 */
namespace lornerex.App;

using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Parametr parser pro command-line argumenty a URI query strings.
/// </summary>
public class bbAppParams_ths
{
    /// <summary>
    /// Keys compare case-insensitively, so --Port and ?port= set the same entry; a repeated key
    /// keeps its last value.
    /// </summary>
    private readonly Dictionary<string, string> _params = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Guards _params in every method, including both loaders and the typed getters.
    /// </summary>
    private readonly object _lock = new object(); // Pro bezpečný přístup pokud je multi-threading

    /// <summary>
    /// Načte parametry z command-line (--key value).
    /// </summary>
    public void LoadFromArgs(string[] args)
    {
        lock (_lock)
        {
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                // Arguments that do not start with "--" and were not consumed as a value are
                // ignored.
                if (arg.StartsWith("--"))
                {
                    string key = arg[2..]; // Odstraní "--"
                    // The next argument is taken as the value only if it exists and does not start
                    // with "--"; e.g. --port 8080 --verbose --debug gives port=8080, verbose=true,
                    // debug=true. A value like -5 is accepted because it has a single dash.
                    if (i + 1 < args.Length && !args[i + 1].StartsWith("--"))
                    {
                        _params[key] = args[i + 1];
                        // Skips the consumed value so the loop does not read it as another
                        // argument.
                        i++;
                    }
                    else
                    {
                        _params[key] = "true"; // Flag bez value
                    }
                }
            }
        }
    }

    /// <summary>
    /// Načte parametry z query stringu v URI.
    /// </summary>
    public void LoadFromUri(string uri)
    {
        if (string.IsNullOrEmpty(uri)) return;

        // Everything after the first '?' is the query; a URI without one adds nothing.
        int queryStart = uri.IndexOf('?');
        if (queryStart < 0) return;

        string query = uri[(queryStart + 1)..];

        lock (_lock)
        {
            var pairs = query.Split('&');
            foreach (var pair in pairs)
            {
                // Empty pieces, from && or a trailing &, are skipped.
                if (string.IsNullOrEmpty(pair)) continue;

                int equals = pair.IndexOf('=');
                if (equals >= 0)
                {
                    // The pair is split at the first '=', so a=b=c gives key a and value b=c; both
                    // halves are percent-decoded, e.g. name=a%20b gives "a b".
                    string key = Uri.UnescapeDataString(pair[..equals]);
                    string value = Uri.UnescapeDataString(pair[(equals + 1)..]);
                    _params[key] = value;
                }
                else
                {
                    // A name without '=' is a flag stored as "true", the same rule the
                    // command-line loader uses.
                    _params[Uri.UnescapeDataString(pair)] = "true";
                }
            }
        }
    }

    /// <summary>
    /// Přidá nebo přepíše parametr.
    /// </summary>
    public void Set(string name, string value)
    {
        lock (_lock)
        {
            _params[name] = value;
        }
    }

    /// <summary>
    /// Zjistí, jestli parametr existuje.
    /// </summary>
    public bool Has(string name)
    {
        lock (_lock)
        {
            return _params.ContainsKey(name);
        }
    }

    /// <summary>
    /// Vrátí parametr jako string.
    /// </summary>
    public string AsString(string name, string defaultValue = "")
    {
        lock (_lock)
        {
            return _params.TryGetValue(name, out string? value) ? value : defaultValue;
        }
    }

    /// <summary>
    /// Vrátí parametr jako int.
    /// </summary>
    public int AsInt(string name, int defaultValue = 0)
    {
        lock (_lock)
        {
            if (_params.TryGetValue(name, out string? value))
            {
                // Parsed with the current culture; a value that is present but cannot be parsed is
                // logged and gives the default, the same result as a missing key apart from the
                // log line.
                if (int.TryParse(value, out int result))
                    return result;
                bbApp.Progress.WriteError($"bbAppParams: Cannot convert '{name}' value '{value}' to int", "", ConsoleColor.Red);
            }
            return defaultValue;
        }
    }

    /// <summary>
    /// Vrátí parametr jako bool.
    /// </summary>
    public bool AsBool(string name, bool defaultValue = false)
    {
        lock (_lock)
        {
            if (_params.TryGetValue(name, out string? value))
            {
                if (bool.TryParse(value, out bool result))
                    return result;
                // bool.TryParse accepts true and false in any letter case; 1 and 0 are also
                // accepted, and anything else, such as yes, falls back to the default.
                if (value == "1") return true;
                if (value == "0") return false;
                bbApp.Progress.WriteError($"bbAppParams: Cannot convert '{name}' value '{value}' to bool", "", ConsoleColor.Red);
            }
            return defaultValue;
        }
    }

    /// <summary>
    /// Vrátí parametr jako decimal.
    /// </summary>
    public decimal AsDecimal(string name, decimal defaultValue = 0)
    {
        lock (_lock)
        {
            if (_params.TryGetValue(name, out string? value))
            {
                // Unlike AsInt, this uses the invariant culture and NumberStyles.Any, so 1.5 means
                // one and a half in every locale, and thousands separators and exponents are
                // allowed.
                if (decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result))
                    return result;
                bbApp.Progress.WriteError($"bbAppParams: Cannot convert '{name}' value '{value}' to decimal", "", ConsoleColor.Red);
            }
            return defaultValue;
        }
    }
}
