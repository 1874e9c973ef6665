/*
 * Builds the Craft round-summary state. It claims the BuyCardsCraft rewards, totals them per item
 * type and yields one CraftState, or nothing when no rewards were claimed.
 */
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Craft.Common;
using BB.Bingo.RoomModules.Craft.Common.Models;
using BB.Features.Craft.Common.Models;
using BB.Features.Models.Rewards;
using BB.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomModules.Craft.RoundSummary
{
    internal class CraftStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IRoundSummaryRewardsFacade _roundSummaryRewardsFacade;
        private readonly ICraftInfoProvider _infoProvider;
        private readonly Func<CraftStateParameters, CraftState> _createCraftStateFunc;

        public CraftStatesFactory(
            IRoundSummaryRewardsFacade roundSummaryRewardsFacade,
            ICraftInfoProvider infoProvider,
            Func<CraftStateParameters, CraftState> createCraftStateFunc)
        {
            _roundSummaryRewardsFacade = roundSummaryRewardsFacade;
            _infoProvider = infoProvider;
            _createCraftStateFunc = createCraftStateFunc;
        }

        /// <summary>
        /// Create is an iterator, so the rewards are claimed only when the result is enumerated,
        /// and each enumeration claims them again.
        /// </summary>
        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            var rewards = _roundSummaryRewardsFacade.ClaimModRewards(RewardEvent.BuyCardsCraft);

            if (rewards.Count > 0)
            {
                // Groups the rewards by Craft item type, orders the groups by type and sums each
                // group, casting the sum to int. For example, type 2 amount 5, type 1 amount 3 and
                // type 2 amount 4 give [(1, 3), (2, 9)].
                var items = rewards.GroupBy(r => r.Options.Craft.ItemType)
                    .OrderBy(g => g.Key)
                    .SelectArray(g => new CraftItemModel(g.Key, (int)g.Sum(r => r.Amount)));

                var craftStateParams = new CraftStateParameters(rewards, items, _infoProvider.RoundModel.CurrentSymbolsBalance,
                    _infoProvider.RoundModel.TotalWonSymbols);

                yield return _createCraftStateFunc(craftStateParams);
            }
        }
    }
}
