/*
 * Notified when the remote resource map updates or when its version is verified.
 */
namespace BB.Features.LaunchFromCache
{
    public interface IRemoteResourceMapObserver
    {
        void OnMapUpdated();
        void OnVersionVerified();
    }
}
