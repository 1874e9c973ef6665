/*
 * Notified when static data updates or when its version is verified.
 */
namespace BB.Features.LaunchFromCache
{
    public interface IStaticDataObserver
    {
        void OnUpdated();
        void OnVersionVerified();
    }
}
