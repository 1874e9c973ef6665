/*
 * Supplies the round summary states for this mod. It claims the CatchToCollect rewards and yields
 * a single state holding them when at least one was claimed, and no state otherwise.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.CatchToCollect.RoundSummary;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.CatchToCollect;

internal class CatchToCollectStateFactory(
    IRoundSummaryRewardsFacade rewardsFacade,
    Func<RoundSummaryStateParameters, CatchToCollectState> createCatchToCollectStateFunc) : IRoundSummaryStatesSetFactory
{
    public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
    {
        // The method is an iterator, so the claim runs only when the returned sequence is
        // enumerated.
        var receivedRewards = rewardsFacade.ClaimModRewards(RewardEvent.CatchToCollect);

        if (receivedRewards.Count > 0)
        {
            var stateParameters = new RoundSummaryStateParameters(receivedRewards);
            yield return createCatchToCollectStateFunc.Invoke(stateParameters);
        }
    }
}
