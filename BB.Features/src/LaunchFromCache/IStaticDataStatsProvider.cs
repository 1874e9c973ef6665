/*
 * Reports the last update time of static data and whether errors occurred.
 */
using System;

namespace BB.Features.LaunchFromCache
{
    public interface IStaticDataStatsProvider
    {
        DateTime GetLastUpdateTime();
        bool DidErrorsOccur();
    }
}
