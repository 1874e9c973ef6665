/*
 * Helpers shared by the reporters: unit conversion for threshold checks, and the category names
 * used both in config filters and in sent events.
 */
namespace BB.Features.LoadingMonitoring
{
    public static class LoadingMonitoringUtils
    {
        private const float MillisecondsInSecond = 1000f;
            
        /// <summary>
        /// For example, 0.25 s gives 250 ms; the float constant is widened to double.
        /// </summary>
        public static double SecondsToMilliseconds(double value)
        {
            return MillisecondsInSecond * value;
        }

        public static string CategoryToString(LoadingMonitoringEventCategory category)
        {
            switch (category)
            {
                case LoadingMonitoringEventCategory.View:
                    return "View";
                case LoadingMonitoringEventCategory.Controller:
                    return "Controller";
                case LoadingMonitoringEventCategory.LaunchFunnelEvent:
                    return "LaunchFunnelEvent";
                case LoadingMonitoringEventCategory.Request:
                    return "Request";
                case LoadingMonitoringEventCategory.DeserializeResponse:
                    return "DeserializeResponse";
                case LoadingMonitoringEventCategory.GamePause:
                    return "GamePause";
                case LoadingMonitoringEventCategory.TaskNode:
                    return "TaskNode";
                // Any category not listed maps to an empty string.
                default:
                    return "";
            }
        }
    }
}
