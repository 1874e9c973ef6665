/*
 * Declares adding, removing and looking up notifications by ulong feature id, plus an int Count.
 */
namespace BB.App.Facelift.UserInterface.HotAirBalloon.RedDotNotification
{
    public interface IHotAirBalloonRedDotNotification
    {
        int Count { get; }

        bool HasNotificationForFeature(ulong featureId);

        void AddFeatureById(ulong id);

        void RemoveFeatureById(ulong id);
    }

}
