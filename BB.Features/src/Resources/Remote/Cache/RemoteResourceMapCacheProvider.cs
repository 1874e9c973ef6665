/*
 * Gives the remote resource map cache its own PropertyProvider type over the given key-value
 * storage.
 */
namespace BB.Features.Resources.Remote.Cache
{
  using BB.Features.Settings;
  using Core.Settings;

  internal class RemoteResourceMapCacheProvider : PropertyProvider
  {
    public RemoteResourceMapCacheProvider(IKeyValueStorage storage)
      : base(storage)
    {
    }
  }
}
