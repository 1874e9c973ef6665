/*
 * Helpers for filling, merging, reading, filtering and serializing dictionaries. The adders and
 * Merge write through the indexer, so existing keys are overwritten and later values win. The
 * typed getters convert stored objects with Convert.ChangeType and differ in whether a failed
 * conversion throws or yields default.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;

namespace BB.Utils
{
    public static class DictionaryExtensions
    {
        public static void AddAll<TKey, TValue>(this IDictionary<TKey, TValue> @this, TValue[] values, Func<TValue, TKey> keyFunc)
        {
            foreach (var value in values)
            {
                // When two values map to the same key, the later one in the array replaces the
                // earlier.
                @this[keyFunc(value)] = value;
            }
        }

        public static void AddAll<TKey1, TKey2, TValue>(this IDictionary<TKey1, TValue> @this, IDictionary<TKey2, TValue> values, Func<KeyValuePair<TKey2, TValue>, TKey1> keyFunc)
        {
            foreach (var kvp in values)
            {
                @this[keyFunc(kvp)] = kvp.Value;
            }
        }

        /// <summary>
        /// Adds to an existing total or starts one: calling it twice with 5 leaves 10 under the
        /// key.
        /// </summary>
        public static void AddOrSet<TKey>(this IDictionary<TKey, long> @this, TKey key, long value)
        {
            if (@this.ContainsKey(key))
            {
                @this[key] += value;
            }
            else
            {
                @this[key] = value;
            }
        }

        public static bool TryGet<T>(this IDictionary<string, object> @this, string key, out T value)
        {
            if (@this.TryGetValue(key, out var aux))
            {
                try
                {
                    // ChangeType converts between convertible types: a stored long 5 read as int
                    // gives 5, while "abc" read as int fails and is rethrown as ArgumentException
                    // wrapping the original.
                    value = (T) Convert.ChangeType(aux, typeof(T));
                    return true;
                }
                catch (Exception e)
                {
                    throw new ArgumentException($"Type {aux.GetType()} can not be converted to {typeof(T)}", e);
                }
            }

            value = default;
            return false;
        }

        public static bool TryGetSafe<T>(this IDictionary<string,object> @this, string key, out T value)
        {
            if (@this.TryGetValue(key, out object aux))
            {
                try 
                {
                    // Any conversion failure is swallowed and reported as false with a default
                    // value, just like a missing key.
                    value = (T)System.Convert.ChangeType(aux, typeof(T));
                    return true;
                }
                catch
                {
                }
            }

            value = default;
            return false;
        }
        
        public static T GetSafe<T>(this IDictionary<string,object> @this, string key)
        {
            // A missing or unconvertible entry looks the same as a stored default; TryGetSafe
            // tells them apart.
            if(TryGetSafe(@this, key, out T value))
                return value;
            return default;
        }
        
        /// <summary>
        /// Boxes each typed value into an object-valued dictionary.
        /// </summary>
        public static void Merge<TKey, TValue>(this IDictionary<TKey, object> @this, IEnumerable<KeyValuePair<TKey, TValue>> values)
        {
            foreach (var item in values)
            {
                @this[item.Key] = item.Value;
            }
        }

        public static void Merge<TKey, TValue>(this IDictionary<TKey, TValue> @this, IEnumerable<KeyValuePair<TKey, TValue>> values)
        {
            foreach (var item in values)
            {
                @this[item.Key] = item.Value;
            }
        }

        public static IReadOnlyDictionary<TKey, TValue> AsReadOnly<TKey, TValue>(this IDictionary<TKey, TValue> @this)
        {
            // A null dictionary becomes an empty read-only view; otherwise the view wraps the
            // dictionary, so later changes to it show through.
            return new ReadOnlyDictionary<TKey, TValue>(@this ?? new Dictionary<TKey, TValue>(0));
        }

        public static IReadOnlyDictionary<TKey, TValue> AsReadOnly<TKey, TValue>(this Dictionary<TKey, TValue> @this)
        {
            return AsReadOnly((IDictionary<TKey, TValue>)@this);
        }

        public static bool Remove<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, Func<TValue, bool> valuePredicate)
        {
            // Keys are collected into a list first, because removing entries while enumerating the
            // dictionary would break the enumeration; the result tells whether anything was
            // removed.
            var keysToRemove = dictionary
                .Where(kvp => valuePredicate(kvp.Value))
                .Select(kvp => kvp.Key)
                .ToList();

            foreach (var keyToRemove in keysToRemove)
            {
                dictionary.Remove(keyToRemove);
            }

            return keysToRemove.Any();
        }

        public static string ToJsonStringValue<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> dictionary)
        {
            // The runtime type of the argument decides the JSON shape; a Dictionary becomes a JSON
            // object such as {"a":1}.
            return JsonConvert.SerializeObject(dictionary);
        }

        /// <summary>
        /// The value stored under the key, or the given default when the key is missing.
        /// </summary>
        public static TValue GetWithDefault<TKey, TValue>(this IDictionary<TKey, TValue> @this, TKey key, TValue defaultValue = default)
        {
            return @this.TryGetValue(key, out var value) ? value : defaultValue;
        }
    }
}
