// Replaces the DynamicConfig library's config (stand-in written from the game's callers).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace DynamicConfig
{
    /// <summary>
    /// The config over the tree a tokenizer read. Build rebuilds the values from the tree: the
    /// top-level sections named by a prefix, "version&gt;=1.2" (also &gt;, &lt;=, &lt;, =) or
    /// "segment=0-49" are taken out, and those that apply are merged over the rest, map by map:
    /// version sections first, then segment sections, then the prefixes, the first listed last.
    /// Scalars are converted on read (numbers in invariant culture, enums by name ignoring case).
    /// </summary>
    internal sealed class TreeDynamicConfig : IDynamicConfig
    {
        private const char Separator = ':';

        private static readonly Regex VersionSection = new Regex(@"^version(>=|<=|>|<|=)(\d+(?:\.\d+){0,3})$");
        private static readonly Regex SegmentSection = new Regex(@"^segment=(\d+)-(\d+)$");

        private readonly Dictionary<object, object> _root;
        private Dictionary<string, object> _values;
        private List<string> _leafKeys;

        public TreeDynamicConfig(object root)
        {
            _root = root as Dictionary<object, object> ?? new Dictionary<object, object>();
            Flatten(_root);
        }

        public IEnumerable<string> AllKeys => _leafKeys;

        public void Build(DynamicConfigOptions options)
        {
            var prefixes = (options.Prefixes ?? Enumerable.Empty<string>()).ToList();
            var merged = new Dictionary<object, object>();
            var versionSections = new List<Dictionary<object, object>>();
            var segmentSections = new List<Dictionary<object, object>>();
            var prefixSections = new Dictionary<string, Dictionary<object, object>>();

            foreach (var entry in _root) {
                var name = entry.Key?.ToString() ?? string.Empty;
                var section = entry.Value as Dictionary<object, object>;
                if (prefixes.Contains(name)) {
                    if (section != null) {
                        prefixSections[name] = section;
                    }
                }
                else if (VersionSection.IsMatch(name)) {
                    if (section != null && IsVersionMatched(VersionSection.Match(name), options)) {
                        versionSections.Add(section);
                    }
                }
                else if (SegmentSection.IsMatch(name)) {
                    if (section != null && IsSegmentMatched(SegmentSection.Match(name), options)) {
                        segmentSections.Add(section);
                    }
                }
                else {
                    merged[entry.Key] = entry.Value;
                }
            }

            merged = Copy(merged);
            foreach (var section in versionSections.Concat(segmentSections)) {
                Merge(merged, section);
            }

            for (var i = prefixes.Count - 1; i >= 0; i--) {
                if (prefixSections.TryGetValue(prefixes[i], out var section)) {
                    Merge(merged, section);
                }
            }

            Flatten(merged);
        }

        public T Get<T>(string key)
        {
            if (!_values.TryGetValue(key, out var raw)) {
                return default;
            }

            if (!TryConvert(raw, typeof(T), out var value)) {
                throw new FormatException($"Config value '{key}' = '{raw}' is not a {typeof(T).Name}.");
            }

            return (T) value;
        }

        public TItem[] GetArrayOf<TItem>(string key)
        {
            if (!_values.TryGetValue(key, out var raw) || raw == null) {
                return new TItem[0];
            }

            var items = raw as List<object> ?? new List<object> { raw };
            var result = new TItem[items.Count];
            for (var i = 0; i < items.Count; i++) {
                if (!TryConvert(items[i], typeof(TItem), out var item)) {
                    throw new FormatException($"Config value '{key}[{i}]' = '{items[i]}' is not a {typeof(TItem).Name}.");
                }

                result[i] = (TItem) item;
            }

            return result;
        }

        public bool TryGet<T>(string key, out T value)
        {
            if (_values.TryGetValue(key, out var raw) && TryConvert(raw, typeof(T), out var converted)) {
                value = (T) converted;
                return true;
            }

            value = default;
            return false;
        }

        private static bool IsVersionMatched(Match match, DynamicConfigOptions options)
        {
            if (options.AppVersion == null) {
                return false;
            }

            var comparer = (IComparer<Version>) options.VersionComparer ?? Comparer<Version>.Default;
            var version = Version.Parse(match.Groups[2].Value.Contains('.') ? match.Groups[2].Value : match.Groups[2].Value + ".0");
            var comparison = comparer.Compare(options.AppVersion, version);
            switch (match.Groups[1].Value) {
                case ">=": return comparison >= 0;
                case "<=": return comparison <= 0;
                case ">": return comparison > 0;
                case "<": return comparison < 0;
                default: return comparison == 0;
            }
        }

        private static bool IsSegmentMatched(Match match, DynamicConfigOptions options)
        {
            return options.SegmentChecker != null
                && options.SegmentChecker.IsInSegment(int.Parse(match.Groups[1].Value), int.Parse(match.Groups[2].Value));
        }

        private static Dictionary<object, object> Copy(Dictionary<object, object> map)
        {
            var copy = new Dictionary<object, object>();
            foreach (var entry in map) {
                copy[entry.Key] = entry.Value is Dictionary<object, object> child ? Copy(child) : entry.Value;
            }

            return copy;
        }

        private static void Merge(Dictionary<object, object> target, Dictionary<object, object> source)
        {
            foreach (var entry in source) {
                if (entry.Value is Dictionary<object, object> sourceChild
                    && target.TryGetValue(entry.Key, out var existing)
                    && existing is Dictionary<object, object> targetChild) {
                    Merge(targetChild, sourceChild);
                }
                else {
                    target[entry.Key] = entry.Value is Dictionary<object, object> child ? Copy(child) : entry.Value;
                }
            }
        }

        private void Flatten(Dictionary<object, object> root)
        {
            var values = new Dictionary<string, object>();
            var leafKeys = new List<string>();
            Flatten(root, null, values, leafKeys);
            _values = values;
            _leafKeys = leafKeys;
        }

        private static void Flatten(Dictionary<object, object> map, string parent, Dictionary<string, object> values, List<string> leafKeys)
        {
            foreach (var entry in map) {
                var key = parent == null ? entry.Key?.ToString() : parent + Separator + entry.Key;
                values[key] = entry.Value;
                if (entry.Value is Dictionary<object, object> child) {
                    Flatten(child, key, values, leafKeys);
                }
                else {
                    leafKeys.Add(key);
                }
            }
        }

        private static bool TryConvert(object raw, Type type, out object value)
        {
            value = null;
            var underlying = Nullable.GetUnderlyingType(type);
            if (raw == null) {
                return !type.IsValueType || underlying != null;
            }

            if (type.IsInstanceOfType(raw)) {
                value = raw;
                return true;
            }

            var target = underlying ?? type;
            if (raw is string text) {
                if (target.IsEnum) {
                    return Enum.TryParse(target, text, true, out value);
                }

                if (target == typeof(bool)) {
                    if (bool.TryParse(text, out var flag)) {
                        value = flag;
                        return true;
                    }

                    return false;
                }

                if (target.IsPrimitive || target == typeof(decimal)) {
                    try {
                        value = Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
                        return true;
                    }
                    catch (Exception e) when (e is FormatException || e is OverflowException) {
                        return false;
                    }
                }

                return false;
            }

            if (raw is List<object> items && target.IsArray) {
                var elementType = target.GetElementType();
                var array = Array.CreateInstance(elementType, items.Count);
                for (var i = 0; i < items.Count; i++) {
                    if (!TryConvert(items[i], elementType, out var item)) {
                        return false;
                    }

                    array.SetValue(item, i);
                }

                value = array;
                return true;
            }

            return false;
        }
    }
}
