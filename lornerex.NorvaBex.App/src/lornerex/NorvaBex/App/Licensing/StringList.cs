/*
 * Thread-safe ordered list of unique strings that serializes with a separator after each item and
 * is read back by Parse.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace lornerex.NorvaBex.App.Licensing
{
    internal class StringList
    {
        private object lockObject = new object();
        private List<string> list = new List<string>();
        private const char DefaultSeparator = '\u0003';

        internal void Clear()
        {
            lock (lockObject)
            {
                list.Clear();
            }
        }

        internal List<string> GetItems()
        {
            lock (lockObject)
            {
                return new List<string>(list);
            }
        }

        internal void Add(string value)
        {
            lock (lockObject)
            {
                if (value == null)
                {
                    throw new Exception(a.nj.쮝());
                }
                if (value.Trim() == a.nj.쮲())
                {
                    throw new Exception(a.nj.쯶());
                }
                if (value.IndexOf('\u0003') != -1)
                {
                    throw new Exception(a.nj.쮯());
                }
                if (list.IndexOf(value) == -1)
                {
                    list.Add(value);
                }
            }
        }

        internal void Remove(string value)
        {
            lock (lockObject)
            {
                list.Remove(value);
            }
        }

        /// <summary>
        /// Clears first, then adds each piece through Add, so duplicates collapse to one entry.
        /// Null text leaves the list empty.
        /// </summary>
        internal void Parse(string text, char separator = DefaultSeparator)
        {
            lock (lockObject)
            {
                list.Clear();
                if (text == null)
                {
                    return;
                }

                string[] array = text.Split(separator, StringSplitOptions.None);
                foreach (var item in array)
                {
                    if (item != null && item.Trim() != a.nj.쮲())
                    {
                        Add(item);
                    }
                }
            }
        }

        internal void SetAll(IEnumerable<string> items)
        {
            lock (lockObject)
            {
                list.Clear();
                // Replaces the content without Add's checks, so duplicates and any other values
                // are kept exactly as given.
                list.AddRange(items);
            }
        }

        internal string Serialize(char separator = DefaultSeparator)
        {
            lock (lockObject)
            {
                var sb = new StringBuilder();
                foreach (var item in list)
                {
                    sb.Append(item);
                    sb.Append(separator);
                }
                return sb.ToString();
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            lock (lockObject)
            {
                foreach (var item in list)
                {
                    sb.Append(item);
                    sb.Append(';');
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Linear scan using ordinal, case-sensitive string equality.
        /// </summary>
        internal bool Contains(string name)
        {
            lock (lockObject)
            {
                foreach (var item in list)
                {
                    if (item == name)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
