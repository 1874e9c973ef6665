/*
 * Priority keys for the steps of the round freeze flow, numbered 0 to 4 from DisableCards to
 * BingoAnimation.
 */
namespace BB.Bingo.RoomBasis.Bingo90.Common.FlowBuilder
{
    internal enum Bingo90RoundFreezeFlowStepPriority
    {
        DisableCards = 0,
        BingoCelebrationAnimation = 1,
        EnableCards = 2,
        ChangeBingoPatternAnimation = 3,
        BingoAnimation = 4
    }
}
