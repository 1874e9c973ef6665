/*
 * Carries what ColoringState needs into the round summary: the won item models, the total won
 * points, the round model and the config, with the rewards passed on to the base parameters.
 */
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Coloring.Common.Models;
using BB.Features.Models.Rewards;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Coloring.RoundSummary
{
    internal class ColoringStateParameters : RoundSummaryStateParameters
    {
        /// <summary>
        /// Its Length tells the summary view how many item entries to show.
        /// </summary>
        public readonly ColoringItemModel[] ItemModels;
        public readonly int TotalWonPoints;
        public readonly ColoringRoundModel RoundModel;
        public readonly ColoringConfig Config;

        public ColoringStateParameters(IReadOnlyCollection<RewardModel> rewards,
            ColoringItemModel[] itemModels,
            int totalWonPoints,
            ColoringRoundModel roundModel,
            ColoringConfig config)
            : base(rewards)
        {
            ItemModels = itemModels;
            TotalWonPoints = totalWonPoints;
            RoundModel = roundModel;
            Config = config;
        }
    }
}
