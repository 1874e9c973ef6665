/*
 * Fills placeholders written in curly braces in a template string with the values from the given
 * dictionary. It applies every key to each input.
 */
using System.Collections.Generic;
using BB.Features.Utils;

namespace BB.Features.Albums.Common.Layout.Text
{
    internal class TemplateStringConverter
    {
        private readonly IReadOnlyDictionary<string, string> _values;

        public TemplateStringConverter(IReadOnlyDictionary<string, string> values) => _values = values;

        public string Convert(string stringToConvert)
        {
            // Null or empty input comes back unchanged, and no builder is created.
            if (string.IsNullOrEmpty(stringToConvert))
                return stringToConvert;
            var builder = new TemplateTextBuilder(stringToConvert, '{', '}');
            foreach (var kvp in _values)
                builder.With(kvp.Key, kvp.Value);
            return builder.Build();
        }
    }
}
