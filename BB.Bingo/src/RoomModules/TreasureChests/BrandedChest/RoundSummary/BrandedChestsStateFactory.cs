/*
 * Turns claimed branded-chest rewards into round-summary states. The rewards recorded for
 * RewardEvent.BrandedChestModifier are claimed and each becomes one ChestModel. All of them go
 * into a single BrandedChestsState, built through the injected delegate. No state is produced when
 * there are no rewards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.TreasureChests.OrdinaryChest.RoundSummary;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.RoomModules.TreasureChests.BrandedChest.RoundSummary
{
    internal class BrandedChestsStateFactory : IRoundSummaryStatesSetFactory
    {
	    private readonly Func<ChestStateParameters, BrandedChestsState> _createChestsStateFunc;
	    private readonly IRoundSummaryRewardsFacade _rewardsFacade;


	    public BrandedChestsStateFactory(
            Func<ChestStateParameters, BrandedChestsState> createChestsStateFunc, 
			IRoundSummaryRewardsFacade rewardsFacade)
        {
	        _createChestsStateFunc = createChestsStateFunc;
			_rewardsFacade = rewardsFacade;
        }


        /// <summary>
        /// Because this is an iterator, the claim only runs when the result is enumerated, and it
        /// runs again on each enumeration.
        /// </summary>
        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
	        var rewards = _rewardsFacade.ClaimModRewards(RewardEvent.BrandedChestModifier);
	        if (rewards.Any())
            {
                // With two claimed rewards holding 3 and 2 option rewards, this makes 2 chests,
                // and the flattened array below holds 5 rewards in chest order.
                var chests = rewards.Select(x => new Room.Round.Common.Models.ChestModel(x.Options.Rewards)).ToList();
                var parameters = new ChestStateParameters(
                    chests.SelectMany(x => x.Rewards).ToArray(), 
                    chests);

                // Only one state is yielded, however many chests were claimed.
                yield return _createChestsStateFunc(parameters);
            }
        }
    }
}
