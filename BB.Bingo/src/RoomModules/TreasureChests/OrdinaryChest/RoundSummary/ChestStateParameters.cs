/*
 * Carries the data for the ordinary treasure chest summary state: the claimed rewards go to the
 * base parameters, and the chests list is kept for display.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Round.Common.Models;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.TreasureChests.OrdinaryChest.RoundSummary
{
    internal class ChestStateParameters : RoundSummaryStateParameters
    {
        public readonly IReadOnlyCollection<ChestModel> Chests;

        public ChestStateParameters(IReadOnlyCollection<RewardModel> rewards, IReadOnlyCollection<ChestModel> chests) :
            base(rewards)
        {
            Chests = chests;
        }
    }
}
