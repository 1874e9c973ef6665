/*
 * Keeps feature ids with a pending red-dot notification in a list, so duplicates count. Adding id
 * 7 twice gives Count 2, and one RemoveFeatureById(7) removes only the first copy, so
 * HasNotificationForFeature(7) is still true.
 */
using System.Collections.Generic;

namespace BB.App.Facelift.UserInterface.HotAirBalloon.RedDotNotification
{
  public class HotAirBalloonRedDotNotification : IHotAirBalloonRedDotNotification
  {
    private readonly List<ulong> _notificationFeaturesIdList;

    public HotAirBalloonRedDotNotification()
    {
      _notificationFeaturesIdList = new List<ulong>();
    }


    public int Count => _notificationFeaturesIdList.Count;


    public void AddFeatureById(ulong id)
    {
      _notificationFeaturesIdList.Add(id);
    }

    public void RemoveFeatureById(ulong id)
    {
      _notificationFeaturesIdList.Remove(id);
    }

    public bool HasNotificationForFeature(ulong featureId)
    {
      return _notificationFeaturesIdList.Contains(featureId);
    }
  }
}
