/*
 * Immutable pair of the win amount and item ids from a wheels spin; the ids array reference is
 * stored as passed.
 */
namespace BB.Slots.Features.BigWinWheels
{
    internal class WheelsSpinResult
    {
        public readonly long WinAmount;
        public readonly int[] ItemIds;

        public WheelsSpinResult(long winAmount, int[] itemIds)
        {
            WinAmount = winAmount;
            ItemIds = itemIds;
        }
    }
}
