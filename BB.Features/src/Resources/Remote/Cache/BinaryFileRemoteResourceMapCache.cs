/*
 * Keeps the remote resource map and its version string as two settings properties, taken from the
 * provider under fixed keys. Both are created lazily, so the provider is first touched on the
 * first read or write of either member. Each setter writes through the property's Value.
 */
using System;
using BB.Features.Resources.Remote.Models;
using BB.Features.Settings;

namespace BB.Features.Resources.Remote.Cache
{
    internal class BinaryFileRemoteResourceMapCache : IRemoteResourceMapCache
    {
        private const string VersionKey = "Version";
        private const string MapKey = "Map";

        private readonly Lazy<SettingProperty<string>> _version;
        private readonly Lazy<SettingProperty<RemoteResourceMap>> _map;

        public BinaryFileRemoteResourceMapCache(RemoteResourceMapCacheProvider provider)
        {
            _version = new Lazy<SettingProperty<string>>(() =>
                provider.GetOrCreateProperty(VersionKey, string.Empty));

            _map = new Lazy<SettingProperty<RemoteResourceMap>>(() =>
                provider.GetOrCreateProperty<RemoteResourceMap>(MapKey));
        }

        public string Version
        {
            get => _version.Value;
            set => _version.Value.Value = value;
        }

        public RemoteResourceMap Map
        {
            get => _map.Value;
            set => _map.Value.Value = value;
        }
    }
}
