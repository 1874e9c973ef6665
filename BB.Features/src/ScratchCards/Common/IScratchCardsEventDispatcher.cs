/*
 * Dispatches one RewardModel for each call to Give.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.ScratchCards.Common;

public interface IScratchCardsEventDispatcher
{
    void Give(RewardModel reward);
}
