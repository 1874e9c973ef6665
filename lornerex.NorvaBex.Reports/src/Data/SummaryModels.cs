/*
 * Defines two property bags for summaries: SummaryRules holds category switches and break limits,
 * and WorkSummary holds one TimeSpan total per category plus the activity source.
 */
using System;

namespace lornerex.NorvaBex.Reports.Data
{
    /// <summary>
    /// All five category switches default to true. DayAttribution starts at its enum's default
    /// value.
    /// </summary>
    public sealed class SummaryRules
    {
        public bool Driving { get; set; } = true;
        public bool OtherWork { get; set; } = true;
        public bool Availability { get; set; } = true;
        public bool SafetyBreaks { get; set; } = true;
        public bool Documents { get; set; } = true;
        public DayAttribution DayAttribution { get; set; }
        /// <summary>
        /// Defaults to zero, and SafetyBreakLimit defaults to null.
        /// </summary>
        public TimeSpan ShortBreakLimit { get; set; } = TimeSpan.Zero;
        public TimeSpan? SafetyBreakLimit { get; set; }
    }

    /// <summary>
    /// Each duration starts at TimeSpan.Zero until it is set.
    /// </summary>
    public sealed class WorkSummary
    {
        public TimeSpan Driving { get; set; }
        public TimeSpan OtherWork { get; set; }
        public TimeSpan Availability { get; set; }
        public TimeSpan Breaks { get; set; }
        public TimeSpan SafetyBreaks { get; set; }
        public TimeSpan ShortBreaks { get; set; }
        public TimeSpan Worked { get; set; }
        public TimeSpan NotWorkedAvailability { get; set; }
        public TimeSpan NotWorkedBreaks { get; set; }
        public TimeSpan NotWorkedRest { get; set; }
        public TimeSpan NotWorkedOther { get; set; }
        public TimeSpan WorkedAtNight { get; set; }
        public TimeSpan WorkedSaturday { get; set; }
        public TimeSpan WorkedSunday { get; set; }
        public TimeSpan WorkedOnHoliday { get; set; }
        public TimeSpan Vacation { get; set; }
        public TimeSpan SickLeave { get; set; }
        /// <summary>
        /// ActivitySource starts at the enum's default value until it is set.
        /// </summary>
        public ActivitySource ActivitySource { get; set; }
    }
}
