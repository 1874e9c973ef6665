/*
 * Contract that takes the game init event time and reports whether initialization has happened.
 */
using System;

namespace BB.Features.LoadingMonitoring
{
    public interface ILoadingMonitoringInitializer
    {
        void Initialize(TimeSpan gameInitEventTime);
        bool Initialized { get; }
    }
}
