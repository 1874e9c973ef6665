/*
 * Builds the hidden-objects step of the round summary. It claims this mode's rewards from the
 * summary rewards facade. Only when some were claimed does it yield one state, built from the
 * rewards, per-item totals and the provider's round model. Create is an iterator, so the claim
 * happens only when the caller enumerates the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.HiddenObjects.Common;
using BB.Bingo.RoomModules.HiddenObjects.Common.Models;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.RoomModules.HiddenObjects.RoundSummary
{
    internal class HiddenObjectsStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IRoundSummaryRewardsFacade _roundSummaryRewardsFacade;
        private readonly IHiddenObjectsInfoProvider _infoProvider;
        private readonly Func<HiddenObjectsStateParameters, HiddenObjectsState> _createHiddenObjectsStateFunc;

        public HiddenObjectsStatesFactory(
            IRoundSummaryRewardsFacade roundSummaryRewardsFacade,
            IHiddenObjectsInfoProvider infoProvider,
            Func<HiddenObjectsStateParameters, HiddenObjectsState> createHiddenObjectsStateFunc)
        {
            _roundSummaryRewardsFacade = roundSummaryRewardsFacade;
            _infoProvider = infoProvider;
            _createHiddenObjectsStateFunc = createHiddenObjectsStateFunc;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            IReadOnlyCollection<RewardModel> rewards =
                _roundSummaryRewardsFacade.ClaimModRewards(new[] { RewardEvent.HiddenObjects });

            // With no claimed rewards the sequence is empty and the summary has no hidden-objects
            // state.
            if (rewards.Count > 0)
            {
                // Rewards are grouped by item type, sorted by type ascending, and each group's
                // amounts are summed and cast to int. For example, rewards of type 2 amount 3,
                // type 1 amount 4 and type 2 amount 5 give [(1, 4), (2, 8)].
                HiddenObjectsItemModel[] items = rewards
                    .GroupBy(r => r.Options.HiddenObjects.ItemType)
                    .OrderBy(g => g.Key)
                    .SelectArray(g => new HiddenObjectsItemModel(g.Key, (int)g.Sum(r => r.Amount)));

                HiddenObjectsStateParameters parameters =
                    new HiddenObjectsStateParameters(rewards, items, _infoProvider.RoundModel);

                yield return _createHiddenObjectsStateFunc(parameters);
            }
        }
    }
}
