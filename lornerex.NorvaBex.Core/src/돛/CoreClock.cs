using lornerex.NorvaBex.API.Interface;
using Panditron_System.BusinessLogic;

namespace 돛
{
    /// <summary>
    /// The core's clock and its history and message-state checks, under the names the core calls
    /// them by; the checks are SystemMonitor's.
    /// </summary>
    internal static class CoreClock
    {
        /// <summary>How long after its end a message still counts as open (MessageEditExpiry).</summary>
        public static TimeSpan dpz => SystemMonitor.MessageEditExpiry;

        /// <summary>Now (UTC).</summary>
        public static DateTime 덷() => DateTime.UtcNow;

        /// <summary>The open state of an undocumented period: -1 expired or none, 0 no handling, else its handling state.</summary>
        public static int 덷(Message message, DateTime time) => SystemMonitor.EvaluateMessageEditState(message, time);

        public static void 덷(VehicleEvaluationOverview overview, DateTime startTime, bool skipEvaluation) => SystemMonitor.EvaluateHistoryVehicleState(overview, startTime, skipEvaluation);

        public static void 덷(DriverEvaluationOverview overview, DateTime? startDate) => SystemMonitor.EvaluateHistoryDriverState(overview, startDate);
    }
}
