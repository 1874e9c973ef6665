/*
 * Compile-time constant, so its value is inlined into callers at build time.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.Common
{
    internal static class BingoProgressiveConstants
    {
        public const string AnalyticsFeatureName = "bingo_progressive";
    }
}
