/*
 * Carries the reward data for the Pyramid win state. The full reward collection goes to the base
 * parameters, while tile, jackpot and golden tile rewards are kept as separate read-only
 * collections, stored as passed without checks. PyramidWinState reads only the first tile or
 * golden entry but every jackpot entry.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;

namespace BB.Bingo.RoomModules.Pyramid.RoundSummary
{
    public class PyramidWinStateParameters : RoundSummaryStateParameters
    {
        public readonly IReadOnlyCollection<RewardModel> TileRewards;
        public readonly IReadOnlyCollection<RewardModel> JackpotRewards;
        public readonly IReadOnlyCollection<RewardModel> GoldenTileRewards;

        public PyramidWinStateParameters(
            IReadOnlyCollection<RewardModel> rewards,
            IReadOnlyCollection<RewardModel> tileRewards,
            IReadOnlyCollection<RewardModel> jackpotRewards,
            IReadOnlyCollection<RewardModel> goldenTileRewards) : base(rewards)
        {
            TileRewards = tileRewards;
            JackpotRewards = jackpotRewards;
            GoldenTileRewards = goldenTileRewards;
        }
    }
}
