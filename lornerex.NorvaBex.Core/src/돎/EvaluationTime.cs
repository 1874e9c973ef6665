namespace 돎
{
    /// <summary>Time helpers of the evaluation.</summary>
    internal static class EvaluationTime
    {
        /// <summary>Minutes from the first time to the second.</summary>
        public static double 덷(DateTime 시작시각, DateTime 끝시각) => (끝시각 - 시작시각).TotalMinutes;

        /// <summary>A length in minutes.</summary>
        public static double 덷(TimeSpan 길이) => 길이.TotalMinutes;

        /// <summary>Start (Monday 00:00 local time in the zone) of the week holding the UTC time, as UTC.</summary>
        public static DateTime 돎(DateTime 시각, TimeZoneInfo 시간대)
            => global::NorvaBex.Time.ClockUtil.StartOfWeekUtc(DateTime.SpecifyKind(시각, DateTimeKind.Utc), 시간대);

        /// <summary>A UTC time (as the tachograph records it) as the local time of the zone.</summary>
        public static DateTime 덷(DateTime 시각, TimeZoneInfo 시간대)
            => TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(시각, DateTimeKind.Utc), 시간대);

        /// <summary>Monday 00:00 of the week holding the time.</summary>
        public static DateTime 뎜(DateTime 시각) => 시각.Date.AddDays(-(((int)시각.DayOfWeek + 6) % 7));

        /// <summary>The day (00:00) holding the time.</summary>
        public static DateTime 돖(DateTime 시각) => 시각.Date;
    }
}
