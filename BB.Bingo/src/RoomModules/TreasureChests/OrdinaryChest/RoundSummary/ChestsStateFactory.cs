/*
 * Produces at most one ordinary chest summary state per round: it claims chest rewards from the
 * facade and, when any exist, builds the state with the round context's chests.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;

namespace BB.Bingo.RoomModules.TreasureChests.OrdinaryChest.RoundSummary
{
    internal class ChestsStateFactory : IRoundSummaryStatesSetFactory
    {
        private readonly System.Func<ChestStateParameters, ChestsState> _createChestsStateFunc;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;

        public ChestsStateFactory(System.Func<ChestStateParameters, ChestsState> createChestsStateFunc,
            IRoundSummaryRewardsFacade rewardsFacade)
        {
            _createChestsStateFunc = createChestsStateFunc;
            _rewardsFacade = rewardsFacade;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            // Create is an iterator, so this claim runs only when the result is enumerated, and
            // again on each enumeration.
            var chestRewards = _rewardsFacade.ClaimChestsRewards();
            if (chestRewards.Any())
            {
                var parameters = new ChestStateParameters(chestRewards, context.Chests);
                yield return _createChestsStateFunc(parameters);
            }
        }
    }
}
