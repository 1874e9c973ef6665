/*
 * Reads a typed config value, falling back to the given default when TryGet reports failure.
 */
using DynamicConfig;

namespace BB.Utils
{
    public static class DynamicConfigExtensions
    {
        public static T GetOrDefault<T>(this IDynamicConfig @this, string key, T @default = default)
        {
            if (!@this.TryGet(key, out T value))
                value = @default;
            return value;
        }
    }
}
