namespace 돎
{
    /// <summary>Time helpers of the evaluation.</summary>
    internal static class 돟
    {
        /// <summary>Minutes from the first time to the second.</summary>
        public static double 덷(DateTime 시작시각, DateTime 끝시각) => (끝시각 - 시작시각).TotalMinutes;

        /// <summary>A length in minutes.</summary>
        public static double 덷(TimeSpan 길이) => 길이.TotalMinutes;
    }
}
