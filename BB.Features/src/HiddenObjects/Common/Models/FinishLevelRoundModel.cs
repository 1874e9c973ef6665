/*
 * Carries the outcome of a finished level round in one immutable object: updated game data, the
 * level card, completed parts, the saga, free hints and hint widget settings, two narratives,
 * reward views and ids, a feed post and round data. The constructor only assigns each argument to
 * its field, with no null or range checks.
 */
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;

namespace BB.Features.HiddenObjects.Common.Models
{
    internal class FinishLevelRoundModel
    {
        public readonly GameDataModel GameData;
        public readonly LevelCardModel Level;
        public readonly CompletedParts CompletedParts;
        public readonly SagaModel Saga;
        public readonly int FreeHintsAmount;
        public readonly HintsWidgetModel HintsWidgetModel;
        public readonly NarrativeModel NarrativeAfterLevelUnlock;
        public readonly NarrativeModel NarrativeAfterLevel;
        /// <summary>
        /// Both reward arrays and LevelRewardIds are stored by reference, so later changes through
        /// the caller's arrays show up here.
        /// </summary>
        public readonly RewardModel[] InstantRewardViews;
        public readonly RewardModel[] LevelCompleteRewardViews;
        public readonly long[] LevelRewardIds;
        public readonly FeedpostModel Feedpost;
        /// <summary>
        /// RoundDataModel adds the active and last level numbers along with their reward lists.
        /// </summary>
        public readonly RoundDataModel RoundDataModel;

        public FinishLevelRoundModel(
            GameDataModel gameData,
            LevelCardModel level,
            CompletedParts completedParts,
            SagaModel saga,
            int freeHintsAmount,
            HintsWidgetModel hintsWidgetModel,
            NarrativeModel narrativeAfterLevelUnlock,
            NarrativeModel narrativeAfterLevel,
            RewardModel[] instantRewardViews,
            RewardModel[] levelCompleteRewardViews,
            long[] levelRewardIds,
            FeedpostModel feedpost,
            RoundDataModel roundDataModel)
        {
            GameData = gameData;
            Level = level;
            CompletedParts = completedParts;
            Saga = saga;
            FreeHintsAmount = freeHintsAmount;
            HintsWidgetModel = hintsWidgetModel;
            NarrativeAfterLevelUnlock = narrativeAfterLevelUnlock;
            NarrativeAfterLevel = narrativeAfterLevel;
            InstantRewardViews = instantRewardViews;
            LevelCompleteRewardViews = levelCompleteRewardViews;
            LevelRewardIds = levelRewardIds;
            Feedpost = feedpost;
            RoundDataModel = roundDataModel;
        }
    }
}
