/*
 * Data needed to play one level round: game data, the level, a narrative shown before it, visible
 * item ids, the slots to fill, instant rewards, penalty entries and four durations for loading,
 * the round itself, a warning and a hints warning.
 */
using System;
using BB.Features.Models.Rewards;

namespace BB.Features.HiddenObjects.Common.Models
{
    internal class LevelRoundModel
    {
        public readonly GameDataModel GameData;
        /// <summary>
        /// Typed as the base LevelModel, so only ThemeId is guaranteed here even when a
        /// LevelCardModel is passed.
        /// </summary>
        public readonly LevelModel Level;
        public readonly NarrativeModel NarrativeBeforeLevel;
        public readonly int[] VisibleItemIds;
        public readonly SlotModel[] Slots;
        /// <summary>
        /// Jagged array: each outer entry is its own RewardModel array, so one entry can hold
        /// several rewards.
        /// </summary>
        public readonly RewardModel[][] InstantRewardViews;
        public readonly PenaltyModel[] Penalties;
        public readonly TimeSpan LoadingDuration;
        public readonly TimeSpan RoundDuration;
        public readonly TimeSpan WarningDuration;
        public readonly TimeSpan HintsWarningDuration;
        
        public LevelRoundModel(
            GameDataModel gameData,
            LevelModel level,
            NarrativeModel narrativeBeforeModel,
            int[] visibleItemIds,
            SlotModel[] slots,
            RewardModel[][] instantRewardViews,
            PenaltyModel[] penalties,
            TimeSpan loadingDuration,
            TimeSpan roundDuration,
            TimeSpan warningDuration,
            TimeSpan hintsWarningDuration)
        {
            GameData = gameData;
            Level = level;
            NarrativeBeforeLevel = narrativeBeforeModel;
            VisibleItemIds = visibleItemIds;
            Slots = slots;
            Penalties = penalties;
            InstantRewardViews = instantRewardViews;
            LoadingDuration = loadingDuration;
            RoundDuration = roundDuration;
            WarningDuration = warningDuration;
            HintsWarningDuration = hintsWarningDuration;
        }
    }
}
