using System;
using System.Collections.Generic;
using System.Text;

namespace lornerex.NorvaBex.App.Licensing
{
    internal class KeyValueStore
    {
        private const char DefaultSeparator = '\u0003';

        private char Separator
        {
            get { return separator; }
        }

        internal void Clear()
        {
            lock (lockObject)
            {
                dictionary.Clear();
            }
        }

        private object lockObject = new object();
        private Dictionary<string, string> dictionary = new Dictionary<string, string>();

        private readonly char separator = '\u0003';

        public KeyValueStore(char separator = DefaultSeparator)
        {
            this.separator = separator;
        }

        public KeyValueStore(string text, char separator = DefaultSeparator)
        {
            this.separator = separator;
            Load(text);
        }

        internal void Set(string name, string value)
        {
            lock (lockObject)
            {
                // Names may not contain the separator or '=', and values may not contain the
                // separator, because Serialize's output could not be split back correctly. Values
                // may contain '='.
                if (name.IndexOf(Separator) != -1)
                {
                    throw new Exception(a.nj.쯣());
                }

                if (name.IndexOf('=') != -1)
                {
                    throw new Exception(a.nj.쯦());
                }

                if (value != null && value.IndexOf(Separator) != -1)
                {
                    throw new Exception(a.nj.쯬());
                }

                // A null value, or one equal to a fixed sentinel string, deletes the entry instead
                // of storing it.
                if (value == null || value == a.nj.쮲())
                {
                    if (dictionary.ContainsKey(name))
                    {
                        dictionary.Remove(name);
                    }
                }
                else if (dictionary.ContainsKey(name))
                {
                    dictionary[name] = value;
                }
                else
                {
                    dictionary.Add(name, value);
                }

            }
        }

        internal string Get(string name, string defaultValue = null)
        {
            lock (lockObject)
            {
                if (dictionary.ContainsKey(name))
                {
                    return dictionary[name];
                }
                return defaultValue;
            }
        }

        /// <summary>
        /// Returns an independent copy taken under the lock, so callers can iterate over it without
        /// holding the lock.
        /// </summary>
        internal Dictionary<string, string> GetCopy()
        {
            lock (lockObject)
            {
                var dictionary = new Dictionary<string, string>();
                foreach (var key in this.dictionary)
                {
                    dictionary.Add(key.Key, key.Value);
                }
                return dictionary;
            }
        }

        private void ParsePair(string pair)
        {
            if (pair == null || pair.Trim() == a.nj.쮲())
            {
                return;
            }

            // Splits at the first '=' only, so "a = b=c" gives the name "a" and the value " b=c":
            // the name is trimmed but the value is not. Pieces without '=' are ignored.
            int equal = pair.IndexOf('=');
            if (equal == -1)
            {
                return;
            }

            string name = pair.Substring(0, equal).Trim();
            string value = pair.Substring(equal + 1);

            Set(name, value);
        }

        /// <summary>
        /// Merges into the existing entries rather than replacing them, and later duplicates
        /// overwrite earlier ones. Set takes the same lock again, which Monitor allows.
        /// </summary>
        internal void Load(string text)
        {
            lock (lockObject)
            {
                if (text == null || text.Trim() == a.nj.쮲())
                {
                    return;
                }

                // The empty piece after Serialize's trailing separator contains no '=' and is
                // skipped.
                string[] params2 = text.Split(Separator, StringSplitOptions.None);
                foreach (var item in params2)
                {
                    ParsePair(item);
                }
            }
        }

        internal void Load(Dictionary<string, string> values)
        {
            lock (lockObject)
            {
                // Replaces all content and bypasses the checks in Set.
                dictionary.Clear();
                foreach (var item in values)
                {
                    dictionary.Add(item.Key, item.Value);
                }
            }
        }

        internal string Serialize()
        {
            lock (lockObject)
            {
                var sb = new StringBuilder();
                var dictionary = this.dictionary;
                foreach (var pair in dictionary)
                {
                    sb.Append(pair.Key);
                    sb.Append('=');
                    sb.Append(pair.Value);
                    sb.Append(Separator);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Human-readable form with one pair per line. It is not meant for Load, which splits only
        /// on the separator.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            lock (lockObject)
            {
                var dictionary = this.dictionary;
                foreach (var pair in dictionary)
                {
                    sb.Append(pair.Key);
                    sb.Append('=');
                    sb.Append(pair.Value);
                    sb.AppendLine();
                }
            }
            return sb.ToString();
        }
    }
}
