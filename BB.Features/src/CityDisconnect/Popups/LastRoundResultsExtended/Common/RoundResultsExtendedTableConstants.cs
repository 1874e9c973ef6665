/*
 * Fixes the extended results table at 6 columns and 12 elements; at six per row, 12 elements fill
 * two rows.
 */
namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Common
{
    internal static class RoundResultsExtendedTableConstants
    {
        public const int Columns = 6;
        public const int Elements = 12;
    }
}
