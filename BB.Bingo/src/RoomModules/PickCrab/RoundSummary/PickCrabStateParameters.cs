/*
 * Carries the data PickCrabState needs beyond the base rewards: grouped item totals, symbols won
 * this round and the total symbol count. The constructor takes totalSymbols before wonSymbols.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.PickCrab.RoundSummary.Models;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.PickCrab.RoundSummary
{
    internal class PickCrabStateParameters : RoundSummaryStateParameters
    {
        public readonly IReadOnlyCollection<PickCrabItemsModel> Items;
        public readonly int WonSymbols;
        public readonly int TotalSymbols;

        public PickCrabStateParameters(IReadOnlyCollection<RewardModel> rewards,
            IReadOnlyCollection<PickCrabItemsModel> items, int totalSymbols, int wonSymbols) : base(rewards)
        {
            Items = items;
            TotalSymbols = totalSymbols;
            WonSymbols = wonSymbols;
        }
    }
}
