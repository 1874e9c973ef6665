/*
 * An on/off switch for updates and a polling interval in whole milliseconds.
 */
namespace BB.Features.StaticDataCache.Update
{
    public interface IStaticDataUpdateSettings
    {
        bool UpdateEnabled { get; }

        int PollingIntervalMilliseconds { get; }
    }
}
