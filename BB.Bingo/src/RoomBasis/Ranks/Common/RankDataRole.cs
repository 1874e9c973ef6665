/*
 * Holds an int role constant; because it is const, its value is compiled into each place that uses
 * it.
 */
namespace BB.Bingo.RoomBasis.Ranks.Common
{
    internal static class RankDataRole
    {
        public const int WinnerUpdate = 22;
    }
}
