/*
 * Adds a named launch funnel event, timed from app start, to the Start/Stop processor contract.
 */
using System;

namespace BB.Features.LoadingMonitoring
{
    public interface ILoadingMonitoringEventsProcessor : ILoadingMonitoringProcessor
    {
        void ProcessLaunchFunnelEvent(string name, TimeSpan sinceAppStart);
    }
}
