/*
 * A PropertyProvider subclass that adds no members; it only passes the given key-value storage to
 * the base.
 */
using BB.Features.Settings;
using Core.Settings;

namespace BB.Features.Resources.Remote.Cache
{
    internal class RemoteResourceBundlesCacheProvider : PropertyProvider
    {
        public RemoteResourceBundlesCacheProvider(IKeyValueStorage storage) : base(storage)
        {
        }
    }
}
