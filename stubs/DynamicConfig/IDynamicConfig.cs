// Replaces the DynamicConfig library's config interface (stand-in written from the game's callers).
using System.Collections.Generic;

namespace DynamicConfig
{
    /// <summary>
    /// Values read by key (a path: the map keys from the root joined with ':', e.g. "http:timeout").
    /// Get gives the type's default for a missing key, GetArrayOf an empty array, TryGet false.
    /// Build applies the device's options to the values read.
    /// </summary>
    public interface IDynamicConfig
    {
        IEnumerable<string> AllKeys { get; }

        void Build(DynamicConfigOptions options);

        T Get<T>(string key);

        TItem[] GetArrayOf<TItem>(string key);

        bool TryGet<T>(string key, out T value);
    }
}
