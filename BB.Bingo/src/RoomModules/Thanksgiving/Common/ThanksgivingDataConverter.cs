using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;
using BB.Features.Common.Extension;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Features;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;

namespace BB.Bingo.RoomModules.Thanksgiving.Common
{
    /// <summary>
    /// Maps the server's thanksgiving section onto the feature's models. A level's milestones share
    /// its goal evenly on the balanced scale the widgets and the mini-game draw (as the horse race
    /// does), so milestone 2 of 4 on a goal of 100 sits at 50 whatever its own goal. The state
    /// before the round (previousState) and after it (currentState) give the mini-game's run and
    /// the summary's progress; the mini-game's boost points come last.
    /// </summary>
    internal class ThanksgivingDataConverter : IThanksgivingDataConverter
    {
        private readonly IFeatureFactory _featureFactory;

        public ThanksgivingDataConverter(IFeatureFactory featureFactory)
        {
            _featureFactory = featureFactory;
        }

        public ThanksgivingInfoModel ToInfoModel(ThanksgivingDto dto) =>
            new ThanksgivingInfoModel(dto.skinName, dto.settings?.widgetType ?? default(PreRoundWidgetType));

        public ThanksgivingRoundModel ToRoundModel(ThanksgivingDto dto)
        {
            var state = dto.currentState;
            var progress = state.progress;
            var tier = ToTierModel(state.levels[0], progress.points, progress.points);
            var milestone = tier.GetMilestone(progress.milestone);

            return new ThanksgivingRoundModel(
                tier,
                new ThanksgivingPreRoundTeaserModel((dto.boost?.teaser?.timeout ?? 0) * 1000, dto.boost?.tooltip?.enabled ?? false),
                CalculateBalancedProgress(tier, progress.milestone, progress.points),
                milestone.IsLast,
                milestone.Number == tier.Milestones.First().Number,
                progress.milestone,
                dto.settings?.isRoundSideWidgetActive ?? false);
        }

        /// <summary>
        /// Null without a mini-game. The wheel's spins run from the previous state's progress to the
        /// current one less the boost; the boost then runs to the current progress.
        /// </summary>
        public ThanksgivingMiniGameModel ToMinigameModel(ThanksgivingDto dto, ThanksgivingConfig config)
        {
            var miniGame = dto.miniGame;
            if (miniGame == null)
            {
                return null;
            }

            var level = dto.currentState.levels[0];
            var initialPoints = dto.previousState?.progress?.points ?? 0;
            var finalPoints = dto.currentState.progress.points;
            var wheelPoints = finalPoints - miniGame.boost;
            var tier = ToTierModel(level, initialPoints, finalPoints);
            var isLevelCompleted = finalPoints >= level.goal;

            var progressModel = new ThanksgivingMiniGameProgressModel(
                BalancedProgress(tier, initialPoints),
                BalancedProgress(tier, wheelPoints),
                miniGame.picks?.Length ?? 0,
                tier.Milestones.Where(m => m.WillBeCompleted).ToList());
            var boostModel = new ThanksgivingMiniGameBoostModel(miniGame.boost > 0, miniGame.boost,
                BalancedProgress(tier, finalPoints), isLevelCompleted && wheelPoints < level.goal);
            var wheelModel = new ThanksgivingWheelModel(
                (miniGame.wheel ?? new ThanksgivingWheelSectorDto[0]).Select(s => new ThanksgivingWheelSectorModel(s.id, s.value, s.type)).ToList(),
                miniGame.picks ?? new int[0],
                miniGame.wheelTooltip?.enabled ?? false,
                (miniGame.wheelTooltip?.duration ?? 0) * 1000,
                miniGame.spinTimeLimit * 1000);

            var mainLevel = new ThanksgivingMiniGameLevelModel(tier, progressModel, boostModel, false, wheelModel);

            // A level completed again this round continues on the next level from its start.
            ThanksgivingMiniGameLevelModel additionalLevel = null;
            if (miniGame.recompleteOccurred && dto.currentState.levels.Length > 1)
            {
                var nextLevel = dto.currentState.levels[1];
                var nextTier = ToTierModel(nextLevel, 0, finalPoints - level.goal);
                additionalLevel = new ThanksgivingMiniGameLevelModel(nextTier,
                    new ThanksgivingMiniGameProgressModel(0, BalancedProgress(nextTier, finalPoints - level.goal), 0,
                        nextTier.Milestones.Where(m => m.WillBeCompleted).ToList()),
                    new ThanksgivingMiniGameBoostModel(false, 0, 0, false), true);
            }

            return new ThanksgivingMiniGameModel(mainLevel, isLevelCompleted, additionalLevel);
        }

        /// <summary>
        /// The round's points and boost points, and the rewards of the milestones this round
        /// completed: the last milestone's go to the grand rewards.
        /// </summary>
        public ThanksgivingSummaryModel ToSummaryModel(ThanksgivingDto dto)
        {
            if (dto.currentState == null)
            {
                return null;
            }

            var initialPoints = dto.previousState?.progress?.points ?? 0;
            var finalPoints = dto.currentState.progress.points;
            var boost = dto.miniGame?.boost ?? 0;
            var tier = ToTierModel(dto.currentState.levels[0], initialPoints, finalPoints);
            var completed = tier.Milestones.Where(m => m.WillBeCompleted).ToList();
            var grand = completed.FirstOrDefault(m => m.IsLast);
            var ordinal = completed.Where(m => !m.IsLast).ToList();

            return new ThanksgivingSummaryModel(
                finalPoints - initialPoints - boost,
                boost,
                ordinal.Any() ? ToSummaryRewards(ordinal) : null,
                grand != null ? ToSummaryRewards(new[] { grand }) : null);
        }

        public ThanksgivingBoostModel ToBoostModel(ThanksgivingDto dto) =>
            new ThanksgivingBoostModel(_featureFactory.CreateSafe(dto.boostWidgetFeature));

        /// <summary>
        /// Each milestone passed adds one share; inside the current milestone the rest is
        /// interpolated between its start and its own goal.
        /// </summary>
        public int CalculateBalancedProgress(ThanksgivingTierModel tierModel, int currentMilestoneNumber, int progress)
        {
            var milestone = tierModel.GetMilestone(currentMilestoneNumber);
            var start = tierModel.GetMilestoneStartPosition(currentMilestoneNumber);
            var balancedStart = tierModel.GetMilestoneStartBalancedPosition(currentMilestoneNumber);
            var length = milestone.Position - start;

            return length <= 0
                ? milestone.BalancedPosition
                : balancedStart + System.Math.Min(progress - start, length) * (milestone.BalancedPosition - balancedStart) / length;
        }

        private int BalancedProgress(ThanksgivingTierModel tier, int points) =>
            CalculateBalancedProgress(tier, tier.GetMilestoneByProgress(points).Number, points);

        /// <summary>
        /// Milestones in the order of their goals; a milestone is completed at the state before the
        /// round when that progress reached its goal, and will be completed when this round's does.
        /// </summary>
        private static ThanksgivingTierModel ToTierModel(ThanksgivingLevelDto level, int initialPoints, int finalPoints)
        {
            var milestones = level.milestones.OrderBy(m => m.goal).ToList();
            var share = level.goal / milestones.Count;

            return new ThanksgivingTierModel(level.goal,
                milestones.Select((m, i) => new ThanksgivingMilestoneModel(m.number, m.goal,
                    m.isLast ? level.goal : (i + 1) * share,
                    initialPoints >= m.goal, m.isLast, ToRewards(m.rewards),
                    initialPoints < m.goal && finalPoints >= m.goal)).ToList(),
                share);
        }

        private static ThanksgivingSummaryRewardsModel ToSummaryRewards(IReadOnlyList<ThanksgivingMilestoneModel> milestones) =>
            new ThanksgivingSummaryRewardsModel(
                milestones.SelectMany(m => m.MainRewards).ToList(),
                milestones.Where(m => m.WithAdditionalReward).Select(m => m.AdditionalReward).ToList());

        private static IReadOnlyList<RewardModel> ToRewards(RewardDto[] rewards) =>
            (rewards ?? new RewardDto[0]).Select(r => r.ToModel()).ToList();
    }
}
