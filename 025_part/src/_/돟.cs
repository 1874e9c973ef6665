namespace 돎
{
    /// <summary>Time helpers of the evaluation.</summary>
    internal static class 돟
    {
        /// <summary>Minutes from the first time to the second.</summary>
        public static double 덷(DateTime 시작시각, DateTime 끝시각) => (끝시각 - 시작시각).TotalMinutes;

        /// <summary>A length in minutes.</summary>
        public static double 덷(TimeSpan 길이) => 길이.TotalMinutes;

        /// <summary>A UTC time (as the tachograph records it) as the local time of the zone.</summary>
        public static DateTime 돎(DateTime 시각, TimeZoneInfo 시간대)
            => TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(시각, DateTimeKind.Utc), 시간대);
    }
}
