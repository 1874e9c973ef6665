namespace QDF.Resources
{
    /// <summary>
    /// Texts of the VU download reader. The texts are not in the sources: each accessor returns its
    /// own name.
    /// </summary>
    internal static class Texts
    {
        public static string recordType() => nameof(recordType);
        public static string recordSignature() => nameof(recordSignature);
        public static string recordVuActivityDaily() => nameof(recordVuActivityDaily);
        public static string recordVuActivityDailyGen2() => nameof(recordVuActivityDailyGen2);
        public static string recordVuActivityDailyGen2V2() => nameof(recordVuActivityDailyGen2V2);
        public static string recordVuDetailedSpeed() => nameof(recordVuDetailedSpeed);
    }
}
