// Replaces the XLog logging library's category registrar (stand-in written from the game's callers).
using System;
using System.Collections.Generic;

namespace XLog.Categories
{
    /// <summary>
    /// Gives each category name its own bit; registering a name again returns the bit it already
    /// has. At most 64 categories fit in the mask.
    /// </summary>
    public class LogCategoryRegistrar
    {
        private readonly object _syncRoot = new object();
        private readonly Dictionary<string, long> _bitsByName = new Dictionary<string, long>();
        private readonly Dictionary<long, string> _namesByBit = new Dictionary<long, string>();

        public long Register(string name)
        {
            lock (_syncRoot) {
                if (_bitsByName.TryGetValue(name, out var existing)) {
                    return existing;
                }

                if (_bitsByName.Count == 64) {
                    throw new InvalidOperationException($"No category bit is left for '{name}'.");
                }

                var bit = 1L << _bitsByName.Count;
                _bitsByName.Add(name, bit);
                _namesByBit.Add(bit, name);
                return bit;
            }
        }

        /// <summary>
        /// Takes over the categories of another registrar with the same bits, when this one has
        /// none yet (categories registered before the manager's Init keep their bits).
        /// </summary>
        internal void TakeOver(LogCategoryRegistrar other)
        {
            if (other == null || other == this) {
                return;
            }

            lock (_syncRoot) {
                if (_bitsByName.Count > 0) {
                    return;
                }

                lock (other._syncRoot) {
                    foreach (var entry in other._bitsByName) {
                        _bitsByName.Add(entry.Key, entry.Value);
                        _namesByBit.Add(entry.Value, entry.Key);
                    }
                }
            }
        }

        /// <summary>
        /// The name registered for a single category bit, or null when none is.
        /// </summary>
        public string Get(long category)
        {
            lock (_syncRoot) {
                return _namesByBit.TryGetValue(category, out var name) ? name : null;
            }
        }
    }
}
