/*
 * Availability checks for a tooltip at start, on a mode switch given its direction, and at the end
 * of the round.
 */
namespace BB.Bingo.RoomBasis.Bff.Tooltips.TooltipsStatusProviders
{
    public interface IBffTooltipStatusProvider
    {
        bool IsAvailableOnStart();
        bool IsAvailableOnModeSwitched(bool modeIncreased);
        bool IsAvailableOnEndRound();
    }
}
