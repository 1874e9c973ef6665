/*
 * Reports the map's last update time and whether errors occurred.
 */
using System;

namespace BB.Features.LaunchFromCache
{
    public interface IRemoteResourceMapStatsProvider
    {
        DateTime GetLastUpdateTime();
        bool DidErrorsOccur();
    }
}
