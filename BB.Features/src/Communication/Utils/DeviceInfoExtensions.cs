/*
 * Extension helpers: two turn dotted version strings from server settings or device info into
 * integers through VersionConverter, and one looks up a collection item by id in a GameSession.
 */
using BB.Features.Models.Collections;

namespace BB.Features.Communication.Utils
{
  public static class DeviceInfoExtensions
  {
    public static int GetClientVersionForServer(this BB.Networking.IServerSettings @this)
    {
      return VersionConverter.ConvertToNumericFormat(@this.ClientVersionForServer);
    }

    public static int GetClientVersionForClient(this BB.Device.IDeviceInfo @this)
    {
      return VersionConverter.ConvertToNumericFormat(@this.ClientVersion);
    }

    public static bool TryGetCollectionItem(this GameSession @this, int id, out CollectionItem collection)
    {
      // Scans every item of every collection and returns the first match in enumeration order;
      // when no item has the id, the out value is null.
      foreach (var c in @this.Collections.Values)
      {
        foreach (var item in c.Items)
        {
          if (item.Id == id)
          {
            collection = item;
            return true;
          }
        }
      }

      collection = null;
      return false;
    }
  }
}
