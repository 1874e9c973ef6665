/*
 * Groups three event sources for scratch cards: progress changes, rewards on round completion, and
 * rewards on event completion.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Features.ScratchCards.Models;
using Core.Events;

namespace BB.Features.ScratchCards.Common
{
    public class ScratchCardsEventAggregator
    {
        public readonly EventSource<ScratchCardsProgressModel>                ChangedProgress     = new EventSource<ScratchCardsProgressModel>();
        /// <summary>
        /// Round and event completion both deliver a read-only list of rewards.
        /// </summary>
        public readonly EventSource<IReadOnlyList<RewardModel>> RoundCompleted      = new EventSource<IReadOnlyList<RewardModel>>();
        public readonly EventSource<IReadOnlyList<RewardModel>> EventCompleted      = new EventSource<IReadOnlyList<RewardModel>>();
    }
}
