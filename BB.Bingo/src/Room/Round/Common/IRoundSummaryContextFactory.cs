/*
 * Combines a reward summary model and a user round model into one RoundSummaryContext.
 */
using BB.Bingo.Room.Round.Common.Models;

namespace BB.Bingo.Room.Round.Common
{
    internal interface IRoundSummaryContextFactory
    {
        RoundSummaryContext Create(BBRewardSummaryDataModel roundSummaryModel, UserRoundModel roundModel);
    }
}
