/*
 * Seven categories of monitored loading events, from launch funnel steps through to task nodes.
 */
namespace BB.Features.LoadingMonitoring
{
    public enum LoadingMonitoringEventCategory
    {
        LaunchFunnelEvent,
        Request,
        DeserializeResponse,
        GamePause,
        Controller,
        View,
        TaskNode
    }
}
