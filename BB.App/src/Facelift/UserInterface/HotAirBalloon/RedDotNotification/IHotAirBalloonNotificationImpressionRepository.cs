/*
 * Declares storage keyed by ulong feature ids, with a boolean TryAdd and Contains.
 */
namespace BB.App.Facelift.UserInterface.HotAirBalloon.RedDotNotification
{
    public interface IHotAirBalloonNotificationImpressionRepository
    {
        bool TryAdd(ulong featureId);

        bool Contains(ulong featureId);
    }
}
