/*
 * Records the feature ids that have had a notification impression. TryAdd returns true only the
 * first time an id is added, so a caller can act once per feature.
 */
using System.Collections.Generic;

namespace BB.App.Facelift.UserInterface.HotAirBalloon.RedDotNotification
{
  public class HotAirBalloonNotificationImpressionRepository : IHotAirBalloonNotificationImpressionRepository
  {
    private readonly HashSet<ulong> _notifications = new HashSet<ulong>();

    public bool TryAdd(ulong featureId) => _notifications.Add(featureId);
    public bool Contains(ulong featureId) => _notifications.Contains(featureId);
  }
}
