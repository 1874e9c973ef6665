/*
 * Produces the scratch-card summary state for a round's summary sequence. It yields nothing when
 * the feature is inactive or no scratch-card rewards were claimed. Otherwise it yields one state
 * built from the claimed rewards, their items sorted by type and their summed points. Because
 * Create is an iterator, the rewards are claimed only when the sequence is enumerated, not when
 * Create is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.ScratchCards.Common;
using BB.Bingo.Room.Round.Common;
using BB.Features.Models.Rewards;
using BB.Utils;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.ScratchCards.RoundSummary
{
    [UsedImplicitly]
    internal class ScratchCardsStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IScratchCardsInfoProvider _infoProvider;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;
        private readonly Func<ScratchCardsStateParameters, ScratchCardsState> _stateFactory;

        public ScratchCardsStatesFactory(IScratchCardsInfoProvider infoProvider,
            IRoundSummaryRewardsFacade rewardsFacade,
            Func<ScratchCardsStateParameters, ScratchCardsState> stateFactory)
        {
            _infoProvider = infoProvider;
            _rewardsFacade = rewardsFacade;
            _stateFactory = stateFactory;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            if (!_infoProvider.IsActive)
            {
                yield break;
            }

            var itemRewards = _rewardsFacade.ClaimModRewards(RewardEvent.ScratchCards);

            if (itemRewards.Count > 0)
            {
                // Sorting by item type fixes which slot shows which item: the view fills slot i
                // with the i-th model. Each reward becomes its own model, even when two rewards
                // share a type.
                var itemsModels = itemRewards.OrderBy(r => r.Options.ScratchCards.ItemType)
                    .Select(r => new ScratchCardsItemsModel(r.Options.ScratchCards.ItemType, r.Amount)).ToArray(itemRewards.Count);
                // Read from the info model at enumeration time, after this round's points are
                // counted.
                var totalPoints = _infoProvider.InfoModel.TotalPoints;
                // The won total is the sum of each reward's points. For example, rewards worth 50
                // and 70 give 120.
                var totalWonPoints = itemRewards.Sum(r => r.Options.ScratchCards.Points);
                var parameters = new ScratchCardsStateParameters(itemRewards, itemsModels, totalWonPoints, totalPoints);

                yield return _stateFactory(parameters);
            }
        }
    }
}
