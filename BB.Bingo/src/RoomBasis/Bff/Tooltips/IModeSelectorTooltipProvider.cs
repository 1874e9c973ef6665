/*
 * For each tooltip type, answers whether it is active at start, on a mode switch or at the end of
 * the round.
 */
namespace BB.Bingo.RoomBasis.Bff.Tooltips
{
    internal interface IModeSelectorTooltipProvider
    {
        bool IsActiveOnStart(ModeSelectorTooltipType type);
        bool IsActiveOnModeSwitched(ModeSelectorTooltipType type, bool modeIncreased);
        bool IsActiveOnEndRound(ModeSelectorTooltipType type);
    }
}
