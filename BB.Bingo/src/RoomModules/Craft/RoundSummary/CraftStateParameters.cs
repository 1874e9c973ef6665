/*
 * Carries one round's Craft summary data from CraftStatesFactory to CraftState: the claimed
 * rewards for the base class, the per-type item totals and two symbol counts.
 */
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Craft.Common.Models;
using BB.Features.Models.Rewards;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Craft.RoundSummary
{
    internal class CraftStateParameters : RoundSummaryStateParameters
    {
        public readonly int WonSymbols;
        public readonly int TotalSymbols;
        public readonly IReadOnlyCollection<CraftItemModel> Items;

        /// <summary>
        /// totalSymbols comes before wonSymbols. CraftStatesFactory passes the current symbols
        /// balance and then the round's total won symbols.
        /// </summary>
        public CraftStateParameters(IReadOnlyCollection<RewardModel> rewards,
            IReadOnlyCollection<CraftItemModel> items, int totalSymbols, int wonSymbols) : base(rewards)
        {
            Items = items;
            WonSymbols = wonSymbols;
            TotalSymbols = totalSymbols;
        }
    }
}
