/*
 * Stores the list of remote resource packages in a setting property under a fixed key. The
 * property is created with an empty list when first needed.
 */
namespace BB.Features.Resources.Remote.Cache
{
  using System;
  using System.Collections.Generic;
  using BB.Features.Settings;
  using Models;

  internal sealed class RemoteResourcePackagesCache : IRemoteResourcePackagesCache
  {
    public const string SettingsKey = "Settings";

    private readonly Lazy<SettingProperty<List<RemoteResourcePackage>>> _packages;

    public RemoteResourcePackagesCache(PropertyProvider provider)
    {
      // Lazy defers the property lookup or creation until the first Get or Set.
      _packages = new Lazy<SettingProperty<List<RemoteResourcePackage>>>(
        () => provider.GetOrCreateProperty(SettingsKey, new List<RemoteResourcePackage>()));
    }

    public IReadOnlyList<RemoteResourcePackage> Get()
    {
      return _packages.Value.Value;
    }

    public void Set(List<RemoteResourcePackage> packages)
    {
      _packages.Value.Value = packages;
    }
  }
}
