using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using XLog;
using XLog.Formatters;

namespace BB.Logging
{
    public static class DataObfuscationPolicy
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(DataObfuscationPolicy));

        public static string ObfuscateIdentifier(string value)
        {
            return string.IsNullOrEmpty(value) ? value : ObfuscateString(value);
        }

        /// <summary>
        /// A string that is not an absolute URI is masked as a whole; for example, "user12345"
        /// becomes "*****2345".
        /// </summary>
        public static string ObfuscateUri(string value, bool obfuscatePath = false)
        {
            if (string.IsNullOrEmpty(value)) {
                return value;
            }

            if (!Uri.TryCreate(value, UriKind.Absolute, out var uri)) {
                return ObfuscateString(value);
            }

            return ObfuscateUriInternal(uri, obfuscatePath);
        }

        public static string ObfuscateUriQuery(string value)
        {
            return string.IsNullOrEmpty(value) ? value : ObfuscateUriQueryInternal(value, false);
        }

        /// <summary>
        /// Strings are parsed as JSON and other objects are serialized with JToken.FromObject.
        /// Input that fails either way is logged at debug level and masked whole as plain text.
        /// Property names stay readable.
        /// </summary>
        public static string ObfuscateJson(object value, bool indent = false)
        {
            if (value == null) {
                return null;
            }

            JToken jToken;
            try {
                if (value is string stringData) {
                    if (stringData.Equals(string.Empty, StringComparison.Ordinal)) {
                        return stringData;
                    }

                    jToken = JToken.Parse(stringData);
                }
                else {
                    jToken = JToken.FromObject(value);
                }
            }
            catch (Exception e) {
                Log.Debug($"Unable to read JSON: {value}", e);
                return ObfuscateString(value.ToString());
            }

            ObfuscateJsonRecursively(jToken, indent);
            var formatting = indent ? Formatting.Indented : Formatting.None;
            return jToken.ToString(formatting);
        }

        /// <summary>
        /// Masks all but the last keepCount characters. For example, "abcdefgh" keeps 4 and gives
        /// "****efgh", "abc" keeps 1 and gives "**c", and a single character becomes "*".
        /// </summary>
        private static string ObfuscateString(string value)
        {
            var length = value.Length;
            var keepCount = CalculateKeepCount(length);
            var obfuscateCount = length - keepCount;

            var stringBuilder = FixedStringBuilderPool.Get(out var poolIndex);
            try {
                return stringBuilder
                    .Append('*', obfuscateCount)
                    .Append(value, obfuscateCount, keepCount)
                    .ToString();
            }
            finally {
                FixedStringBuilderPool.Return(poolIndex, stringBuilder);
            }
        }

        /// <summary>
        /// Lengths 0 and 1 keep nothing, lengths 2 to 4 keep one character, and lengths of 5 or
        /// more keep four.
        /// </summary>
        private static int CalculateKeepCount(int length)
        {
            if (length <= 4) {
                return length > 1 ? 1 : 0;
            }

            return 4;
        }

        /// <summary>
        /// Only scheme, host, port, path, query and fragment are copied into the new UriBuilder, so
        /// user info in the source does not appear in the result. The host is copied unmasked.
        /// </summary>
        private static string ObfuscateUriInternal(Uri uri, bool obfuscatePath = false)
        {
            var query = uri.Query;
            if (!string.IsNullOrEmpty(query)) {
                // uri.Query starts with '?', which is stripped because the UriBuilder.Query setter
                // supplies its own.
                query = ObfuscateUriQueryInternal(query, true);
            }

            var path = uri.AbsolutePath;
            if (obfuscatePath && !string.IsNullOrEmpty(path)) {
                path = ObfuscateUriPath(path);
            }

            var uriBuilder = new UriBuilder {
                Scheme = uri.Scheme,
                Host = uri.Host,
                Path = path,
                Query = query,
            };

            if (!uri.IsDefaultPort) {
                uriBuilder.Port = uri.Port;
            }

            var fragment = uri.Fragment;
            if (!string.IsNullOrEmpty(fragment)) {
                // The leading '#' is dropped for the same reason, so the builder's Fragment setter
                // supplies a single one.
                if (fragment[0] == '#') {
                    fragment = fragment.Substring(1);
                }

                uriBuilder.Fragment = ObfuscateString(fragment);
            }

            return uriBuilder.ToString();
        }

        private static string ObfuscateUriQueryInternal(string value, bool removeLeadingQuestion)
        {
            var stringBuilder = FixedStringBuilderPool.Get(out var poolIndex);
            try {
                stringBuilder.Append(value);

                var lastChangedIndex = -1;
                var strLength = value.Length;
                for (var i = 0; i < strLength; i++) {
                    var c = value[i];
                    var lastSymbolIndex = -1;
                    // Only the first '=' in a pair opens the value, so a later '=' is treated as
                    // part of the value.
                    if (c == '=' && lastChangedIndex == -1) {
                        lastChangedIndex = i + 1;
                    }
                    else if (c == '&') {
                        lastSymbolIndex = i - 1;
                    }
                    else if (i == strLength - 1) {
                        lastSymbolIndex = i;
                    }

                    // A pair with no '=' never sets lastChangedIndex, so it is left as it is.
                    // Resetting lastChangedIndex to -1 makes the scan wait for the next pair's
                    // '='.
                    if (lastChangedIndex != -1 && lastSymbolIndex != -1) {
                        var keepCount = CalculateKeepCount(lastSymbolIndex - lastChangedIndex + 1);
                        for (var j = lastChangedIndex; j < lastSymbolIndex - keepCount + 1; j++) {
                            stringBuilder[j] = '*';
                        }

                        lastChangedIndex = -1;
                    }
                }

                var shiftIndex = stringBuilder[0] == '?' && removeLeadingQuestion ? 1 : 0;
                return stringBuilder.ToString(shiftIndex, strLength - shiftIndex);
            }
            finally {
                FixedStringBuilderPool.Return(poolIndex, stringBuilder);
            }
        }

        private static string ObfuscateUriPath(string path)
        {
            var stringBuilder = FixedStringBuilderPool.Get(out var poolIndex);
            try {
                var lastChangedIndex = path[0] == '/' ? 1 : 0; // skip first "/"
                stringBuilder.Append(path);

                for (var i = lastChangedIndex; i < path.Length; i++) {
                    var c = path[i];
                    var lastSymbolIndex = -1;
                    if (c == '/') {
                        lastSymbolIndex = i - 1;
                    }
                    else if (i == path.Length - 1) {
                        lastSymbolIndex = i;
                    }

                    if (lastSymbolIndex != -1) {
                        var keepCount = CalculateKeepCount(lastSymbolIndex - lastChangedIndex + 1);
                        for (var j = lastChangedIndex; j < lastSymbolIndex - keepCount + 1; j++) {
                            stringBuilder[j] = '*';
                        }

                        lastChangedIndex = i + 1;
                    }
                }

                return stringBuilder.ToString();
            }
            finally {
                FixedStringBuilderPool.Return(poolIndex, stringBuilder);
            }
        }

        /// <summary>
        /// A leaf is masked in place before its children are walked, so objects, arrays and
        /// properties are only descended into.
        /// </summary>
        private static void ObfuscateJsonRecursively(JToken token, bool indent)
        {
            if (TryObfuscateJsonValue(token, indent, out var obfuscatedValue)) {
                ((JValue) token).Value = obfuscatedValue;
            }

            foreach (var child in token.Children()) {
                ObfuscateJsonRecursively(child, indent);
            }
        }

        private static bool TryObfuscateJsonValue(JToken token, bool indent, out string obfuscatedValue)
        {
            obfuscatedValue = null;
            switch (token.Type) {
                case JTokenType.None:
                case JTokenType.Object:
                case JTokenType.Array:
                case JTokenType.Constructor:
                case JTokenType.Property:
                case JTokenType.Comment:
                case JTokenType.Boolean:
                case JTokenType.Null:
                case JTokenType.Undefined:
                case JTokenType.TimeSpan:
                    return false;
                case JTokenType.Integer:
                case JTokenType.Float:
                    // For example, 1234567 becomes "***4567", and the value turns into a JSON
                    // string.
                    obfuscatedValue = ObfuscateString(token.Value<string>());
                    return true;
                case JTokenType.String:
                    obfuscatedValue = ObfuscateUri(token.Value<string>());
                    return true;
                case JTokenType.Guid:
                    obfuscatedValue = ObfuscateString(token.Value<Guid>().ToString("D"));
                    return true;
                case JTokenType.Date:
                    // Formatting the date token gives a quoted JSON string; the quotes are trimmed
                    // so that only the date text is masked.
                    var rawString = token.ToString(Formatting.None).Trim('\"');
                    obfuscatedValue = ObfuscateString(rawString);
                    return true;
                case JTokenType.Raw:
                    var rawJson = token.Value<string>();
                    obfuscatedValue = ObfuscateJson(rawJson, indent);
                    return true;
                case JTokenType.Bytes:
                    var rawData = token.Value<byte[]>();
                    var base64Data = Convert.ToBase64String(rawData);
                    obfuscatedValue = ObfuscateString(base64Data);
                    return true;
                case JTokenType.Uri:
                    var uri = token.Value<Uri>();
                    obfuscatedValue = ObfuscateUriInternal(uri);
                    return true;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
