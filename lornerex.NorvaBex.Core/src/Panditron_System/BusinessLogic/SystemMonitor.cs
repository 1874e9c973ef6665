using System;
using lornerex.NorvaBex.API.Interface;

namespace Panditron_System.BusinessLogic
{
    /// <summary>
    /// Evaluates the historical state of driver and vehicle evaluation overviews and the edit state of messages.
    /// </summary>
    /// <remarks>Driver history is evaluated against a boundary of <see cref="DriverHistoryDays"/> days,
    /// vehicle history against a boundary of <see cref="VehicleHistoryDays"/> days.</remarks>
    internal static class SystemMonitor
    {
        #region Public Constants -------------------------------------------------------

        /// <summary>
        /// Number of days back from now that form the history boundary for drivers.
        /// </summary>
        public const int DriverHistoryDays = 28;

        /// <summary>
        /// Number of days back from now that form the history boundary for vehicles.
        /// </summary>
        public const int VehicleHistoryDays = 90;

        /// <summary>
        /// Undocumented open state value that indicates no state has been set.
        /// </summary>
        public const int UndocumentedStateNotSet = -1;

        #endregion

        #region Public Methods ---------------------------------------------------------

        /// <summary>
        /// Gets the history boundary for drivers.
        /// </summary>
        /// <param name="startDate">Optional start date. If it lies before the default boundary, it is used as the boundary.</param>
        /// <returns>The earlier of the default driver boundary (UTC) and the given start date.</returns>
        public static DateTime GetPillarBoundaryForDriver(DateTime? startDate)
        {
            // The boundary is computed in UTC; a start date with a different kind is compared by
            // ticks only, without conversion.
            DateTime boundary = DateTime.UtcNow.AddDays(-DriverHistoryDays);
            // Only an earlier start date widens the window; a later one never narrows it below 28
            // days, so with now at day 100 and a start date at day 60 the boundary stays at day
            // 72.
            if (startDate.HasValue && startDate.Value < boundary)
                boundary = startDate.Value;

            return boundary;
        }

        /// <summary>
        /// Gets the history boundary for vehicles.
        /// </summary>
        /// <returns>The current UTC time minus <see cref="VehicleHistoryDays"/> days.</returns>
        public static DateTime GetPillarBoundaryForVehicle()
        {
            // Each call reads the clock anew, so two calls within one evaluation can differ
            // slightly.
            return DateTime.UtcNow.AddDays(-VehicleHistoryDays);
        }

        /// <summary>
        /// Evaluates the historical evaluation state for a selected driver and updates the provided evaluation overview
        /// accordingly.
        /// </summary>
        /// <remarks>If the driver boundary is not after the undocumented edge, no evaluation is
        /// performed.</remarks>
        /// <param name="driverOverview">The driver evaluation overview to update with the calculated historical state. If null, nothing is done.</param>
        /// <param name="startDate">The start date used to determine the driver boundary. If null, the default boundary is applied.</param>
        public static void EvaluateHistoryDriverState(DriverEvaluationOverview driverOverview, DateTime? startDate)
        {
            // Check
            if (driverOverview is null ||
                driverOverview.UndocumentedEdge == DateTime.MinValue)
                return;

            // Determine time edge
            DateTime timeEdge = SystemMonitor.GetPillarBoundaryForDriver(startDate);
            // The driver boundary must lie strictly after the undocumented edge; an edge equal to
            // the boundary is not yet counted as history.
            if (timeEdge <= driverOverview.UndocumentedEdge)
                return;

            // Evaluate undocumented state
            evaluateUndocumentedOpenState(driverOverview.UndocumentedOpenState, 
                () => { driverOverview.UnknownActive++; },
                () => { driverOverview.UnknownInprogress--; },
                () => { driverOverview.UnknownSolved--; });
        }

        /// <summary>
        /// Evaluates and updates the state of undocumented activities for the specified vehicle within the given time
        /// range.
        /// </summary>
        /// <remarks>If the vehicle evaluation is null, the start time is minimal, or evaluation is
        /// skipped, no changes are made. This method updates the vehicle's evaluation counters to reflect the
        /// evaluated state of undocumented activities.</remarks>
        /// <param name="vehicleOverview">The evaluation overview for the vehicle whose undocumented activities are to be assessed. If null, nothing is done.</param>
        /// <param name="startTime">The start time of the period to evaluate for undocumented activities.</param>
        /// <param name="skipEvaluation">Specifies whether to skip the evaluation process. Set to <see langword="true"/> to bypass evaluation.</param>
        public static void EvaluateHistoryVehicleState(VehicleEvaluationOverview vehicleOverview, DateTime startTime, bool skipEvaluation)
        {
            // Check
            if (vehicleOverview is null || skipEvaluation || startTime == DateTime.MinValue)
                return;
            
            // Get edges
            DateTime timeEdge = SystemMonitor.GetPillarBoundaryForVehicle();
            // The vehicle overview's start time is shifted back by the same 90 days, so the two
            // dates compare on one scale; for example, a start time of 1 March gives an evaluation
            // time about 90 days earlier.
            DateTime evalTime = startTime.AddDays(-SystemMonitor.VehicleHistoryDays);

            // Check time
            if (timeEdge <= evalTime)
                return;

            // Check download time
            DateTime downloadTime = vehicleOverview.LastVehicleDownload;
            // A download of MinValue means no download is known, and a download at or after the
            // boundary means the vehicle is still within its history window; both leave the
            // counters untouched.
            if (downloadTime == DateTime.MinValue || downloadTime >= timeEdge)
                return;

            // Check time
            if (vehicleOverview.UndocumentedOpenState == UndocumentedStateNotSet &&
                (timeEdge - (downloadTime > evalTime ? downloadTime : evalTime)).TotalDays < 1d)
                return;

            // Evaluate undocumented state
            evaluateUndocumentedOpenState(vehicleOverview.UndocumentedOpenState,
                () => { vehicleOverview.ErrorsActive++; },
                () => { vehicleOverview.ErrorsInprogress--; },
                () => { vehicleOverview.ErrorsSolved--; });
        }

        /// <summary>
        /// Evaluates the undocumented open state and invokes the appropriate callback actions based on the provided
        /// state.
        /// </summary>
        /// <remarks>The method does not perform any action if the state is not -1, 1 or 2.</remarks>
        /// <param name="state">The state of the undocumented open operation, determining which callback to execute.</param>
        /// <param name="resetAction">The action to execute for states -1, 1 and 2.</param>
        /// <param name="inprogressAction">The action to execute before the reset action when the state is 1.</param>
        /// <param name="solvedAction">The action to execute before the reset action when the state is 2.</param>
        private static void evaluateUndocumentedOpenState(int state, Action resetAction, Action inprogressAction, Action solvedAction)
        {
            // Check state
            switch (state)
            {
                // Every handled state ends in the reset action, which increments the active
                // counter; states 1 and 2 first decrement their in-progress or solved counter, so
                // the total across the three counters stays the same. State 0 and any other value
                // change nothing.
                case -1:
                    resetAction();
                    break;
                // The decrement runs before the increment, so a failing callback leaves the active
                // counter unchanged.
                case 1:
                    inprogressAction();
                    resetAction();
                    break;
                case 2:
                    solvedAction();
                    resetAction();
                    break;
            }
        }

        /// <summary>
        /// Evaluates the edit state of a message based on its lifetime and processing status.
        /// </summary>
        /// <param name="msg">The message to evaluate. If null, the method treats the message as expired.</param>
        /// <param name="timeNow">The current time used to determine if the message is expired.</param>
        /// <returns>An integer that indicates the edit state: -1 if the message is expired, 0 if it has no context, or
        /// the value of the message context's State otherwise.</returns>
        public static int EvaluateMessageEditState(Message msg, DateTime timeNow)
        {
            // Check time
            if (msg == null || msg.TimeEnd < timeNow - MessageEditExpiry)
                return -1;

            // Quit if still in work
            if (msg.REF_Context is not MessageContext msgContext)
                return 0;

            // Return
            return (int)msgContext.State;
        }

        #endregion

        #region Public Fields ----------------------------------------------------------

        /// <summary>
        /// Specifies the duration after the end of a message after which it counts as expired.
        /// </summary>
        public static readonly TimeSpan MessageEditExpiry = TimeSpan.FromMinutes(6);

        #endregion
    }
}
