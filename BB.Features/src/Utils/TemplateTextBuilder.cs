/*
 * Fills a template by replacing each placeholder, a key between a start and an end separator
 * character, with a value registered through chained With calls. For example, separators '{' and
 * '}', With("name", "Bo") and the template "Hi {name}!" give "Hi Bo!".
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BB.Features.Utils
{
    public class TemplateTextBuilder
    {
        private readonly string _template;
        private readonly char _startSeparator;
        private readonly char _endSeparator;

        private readonly Dictionary<string, string> _itemsToReplace = new Dictionary<string, string>();

        public TemplateTextBuilder(string template, char startSeparator, char endSeparator)
        {
            _template = template;
            _startSeparator = startSeparator;
            _endSeparator = endSeparator;
        }

        public TemplateTextBuilder With(string key, string value)
        {
            // Keys are stored with their separators, as "{name}", so Build can look up the
            // collected placeholder text directly. Registering the same key twice throws.
            var patternKey = _startSeparator + key + _endSeparator;
            if (_itemsToReplace.ContainsKey(patternKey))
            {
                throw new InvalidOperationException($"Key '{key}' is already exist");
            }

            _itemsToReplace.Add(patternKey, value);
            return this;
        }

        public string Build()
        {
            var builder = new StringBuilder();
            for (var i = 0; i < _template.Length; i++)
            {
                // Every start separator opens a placeholder, and there is no way to escape a
                // literal one.
                if (_template[i] == _startSeparator)
                {
                    var patternBuilder = new StringBuilder();
                    // Collects characters from the start separator up to and including the end
                    // separator, leaving i on the end separator so the for loop's increment moves
                    // past it.
                    do
                    {
                        patternBuilder.Append(_template[i]);
                        if (_template[i] == _endSeparator)
                            break;
                        i++;
                    } while (i < _template.Length);

                    // Reaching the end of the template without an end separator throws, and so
                    // does an empty pattern such as "{}".
                    if (patternBuilder[patternBuilder.Length - 1] != _endSeparator)
                        throw new InvalidOperationException($"Can not find end separator for '{patternBuilder}'");

                    if (patternBuilder.Length == 2)
                        throw new InvalidOperationException("Pattern can not be empty");

                    var pattern = patternBuilder.ToString();
                    if (_itemsToReplace.TryGetValue(pattern, out var value))
                    {
                        builder.Append(value);
                    }
                    else
                    {
                        // Every placeholder needs a registered value, while registered keys that
                        // never appear are ignored.
                        throw new InvalidOperationException(
                            $"Can not find key '{pattern.Substring(1, pattern.Length - 2)}' from template");
                    }
                }
                else
                {
                    builder.Append(_template[i]);
                }
            }

            return builder.ToString();
        }
    }
}
