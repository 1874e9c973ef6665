/*
 * Builds the retention progress bar UI from a named resource config and an ascending array of
 * milestone days. It can build a resting snapshot, or a snapshot plus the animations that carry it
 * from a previous step to the current one. Views come from the UI factory at paths given by the
 * path resolver. Positions are floats along the bar, interpolated between configured milestone
 * positions inside the bar config chosen for the next unreached milestone. The animated path
 * builds every view at the previous step, then builds animations that may append new passed and
 * upcoming milestone views to the shared lists. Only after that are all lists attached as
 * children, so views created for animations land in the scene too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views.Config;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views.RetentionProgressElements;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views.RetentionProgressElements.Milestones;
using BB.Features.ResourceConfig;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Common {
    internal class RetentionProgressViewFactory : IRetentionProgressViewFactory {
        /// <summary>
        /// Sentinel returned when progress has passed every milestone; no bar config lists this
        /// index, so GetProgressBarViewConfig falls back to the last bar.
        /// </summary>
        private const int NextMilestoneIndexIfNoMilestonesLeft = int.MaxValue;
        /// <summary>
        /// Far end of the bar; the last milestone view waits here while its bar does not include
        /// it, and new upcoming milestones start here before sliding in.
        /// </summary>
        private const float MaxProgressBarPosition = 1;
        private const float MinProgressBarPosition = 0;
        /// <summary>
        /// Injected collaborators; every config lookup and view creation in this class goes through
        /// them.
        /// </summary>
        private readonly IResourceConfigLoader _configLoader;
        private readonly IRetentionProgressPathResolver _pathResolver;
        private readonly IUiFactory _uiFactory;

        public RetentionProgressViewFactory(
            IResourceConfigLoader configLoader, 
            IRetentionProgressPathResolver pathResolver,
            IUiFactory uiFactory
        ) {
            _configLoader = configLoader;
            _pathResolver = pathResolver;
            _uiFactory = uiFactory;
        }

        /// <summary>
        /// Resolves the config path for the given name and loads the view config from it; the
        /// result is what both view-building methods expect.
        /// </summary>
        public RetentionProgressViewConfig CreateRetentionProgressViewConfig(string configName) {
            return _configLoader.GetConfig<RetentionProgressViewConfig>
                (_pathResolver.GetRetentionProgressConfigPath(configName));
        }

        /// <summary>
        /// Builds all views for one progress value and attaches them to the root view with no
        /// animations.
        /// </summary>
        public IRetentionProgressView CreateStaticRetentionProgressView(RetentionProgressViewConfig config, int[] milestones, int progress) {
            var (retentionProgressView, 
                passedMilestones, 
                upcomingMilestones,
                lastMilestoneView, 
                dayStatusView) = CreateRetentionProgressViews(config, milestones, progress);

            BuildScene(retentionProgressView, passedMilestones, upcomingMilestones, lastMilestoneView, dayStatusView);
            return retentionProgressView;
        }

        public (IRetentionProgressView view, RetentionProgressAnimations animations) 
            CreateRetentionProgressViewWithProgressAnimations(
                RetentionProgressViewConfig config, 
                int[] milestones, 
                MilestonesProgressModel milestonesProgressModel
            ) {
            // Views reflect the previous step because the animations move them from there to the
            // current step.
            var (retentionProgressView, 
                passedMilestones, 
                upcomingMilestones, 
                lastMilestoneView, 
                dayStatusView) = CreateRetentionProgressViews(config, milestones, milestonesProgressModel.PreviousStep);
            
            // Must run before BuildScene: it appends the newly created passed milestone view and
            // any new upcoming views to these lists, and BuildScene is what attaches list members
            // as children.
            var retentionProgressAnimations = GetRetentionProgressAnimations(config, milestones, milestonesProgressModel, 
                passedMilestones, upcomingMilestones, lastMilestoneView, dayStatusView, retentionProgressView);
            
            BuildScene(retentionProgressView, passedMilestones, upcomingMilestones, lastMilestoneView, dayStatusView);
            return (retentionProgressView, retentionProgressAnimations);
        }

        private static void BuildScene(IRetentionProgressView retentionProgressView, 
            List<IPassedMilestoneView> passedMilestones, 
            List<IUpcomingMilestoneView> upcomingMilestones,
            ILastMilestoneView lastMilestoneView, 
            IDayStatusView dayStatusView) {

            // Children are added as passed milestones, then the day status, then upcoming
            // milestones, then the last milestone if one exists.
            passedMilestones.ForEach(retentionProgressView.AddChildProgressBar);
            retentionProgressView.AddChildProgressBar(dayStatusView);
            upcomingMilestones.ForEach(retentionProgressView.AddChildProgressBar);

            // The last milestone view is null once the final milestone has been reached, see
            // CreateLastMilestoneView.
            if (lastMilestoneView != null) {
                retentionProgressView.AddChildProgressBar(lastMilestoneView);
            }
        }

        /// <summary>
        /// Creates the heart view at its resolved path; it is set filled only when the count is
        /// above zero, and left as created for zero or negative counts.
        /// </summary>
        public IProgressRescueView CreateStaticProgressRescueView(int rescueCount) {
            var progressRescueView = _uiFactory.Create<IProgressRescueView>(_pathResolver.GetHeartPath(), true);
            if (rescueCount > 0) {
                progressRescueView.SetFilled();
            }

            return progressRescueView;
        }

        /// <summary>
        /// Returns the index of the first milestone strictly greater than progress, which with an
        /// ascending array is the next one to reach. For {3, 7, 14}: progress 5 gives 1, progress 3
        /// also gives 1 because a reached milestone makes the following one next, and progress 14
        /// gives int.MaxValue.
        /// </summary>
        private static int GetNextMilestoneIndex(int[] milestones, int progress) {
            var nextMilestoneIndex = NextMilestoneIndexIfNoMilestonesLeft;
            for (var i = 0; i < milestones.Length; i++) {
                if (milestones[i] > progress) {
                    nextMilestoneIndex = i;
                    break;
                }
            }

            return nextMilestoneIndex;
        }

        /// <summary>
        /// Picks the first bar config whose milestone list contains the given index; when none
        /// does, as with the sentinel, the last bar is returned. An empty ProgressBars makes Last()
        /// throw.
        /// </summary>
        private static RetentionProgressBarViewConfig GetProgressBarViewConfig(RetentionProgressViewConfig config, int nextMilestoneIndex) {
            var progressBarViewConfigs = config.ProgressBars;
            foreach (var progressBarViewConfig in progressBarViewConfigs) {
                var contains = progressBarViewConfig.Milestones.Any(x => x.Index == nextMilestoneIndex);
                if (contains) {
                    return progressBarViewConfig;
                }
            }

            return progressBarViewConfigs.Last();
        }

        /// <summary>
        /// Moves each passed milestone view, by list order, to the passed position at the same list
        /// index in the target bar config; that config must list at least as many passed positions
        /// as there are views, or the indexer throws.
        /// </summary>
        private static List<AbstractIntervalAction> GetPassedMilestonesChangePositionAnimation(
            RetentionProgressBarViewConfig progressBarConfig, List<IPassedMilestoneView> passedMilestones, int progressBarTransformationAnimationDurationMs) {

            var animations = new List<AbstractIntervalAction>();
            var passedMilestonesConfigs = progressBarConfig.PassedMilestones;

            for (var i = 0; i < passedMilestones.Count; i++) {
                var position = passedMilestonesConfigs[i].Position;
                animations.Add(passedMilestones[i].GetProgressAnimation(position, 
                    progressBarTransformationAnimationDurationMs));
            }
            
            return animations;
        }

        /// <summary>
        /// The fill and the day status move together between two positions on the same bar segment.
        /// After the day status arrives, the day label is set at once when the new step lands
        /// exactly on a milestone and progress did not drop, since collection follows; otherwise
        /// the label change is animated in the direction given by progressIncreased.
        /// </summary>
        private static AbstractAction GetUpdateProgressAnimation(int[] milestones, int progressBeforeUpdate, int progressAfterUpdate,
            RetentionProgressViewConfig config, IRetentionProgressView retentionProgressView, IDayStatusView dayStatusView) {

            var (previousProgressPosition, currentProgressPosition) = 
                GetPreviousAndCurrentProgressPositionsForUpdateAnimations(milestones, 
                    progressBeforeUpdate, progressAfterUpdate, config);
            
            var progressIncreased = progressAfterUpdate > progressBeforeUpdate;
            var progressDurationMs = config.ProgressBarTransformationAnimationDurationMs;

            return new Parallel(new [] {
                retentionProgressView.GetProgressAnimation(currentProgressPosition, progressDurationMs, previousProgressPosition),
                new Sequence(
                    dayStatusView.GetProgressAnimation(currentProgressPosition, progressDurationMs, previousProgressPosition),
                    IsMilestoneReached(milestones, progressAfterUpdate, progressAfterUpdate < progressBeforeUpdate, out _)
                        ? new FuncAction(() => dayStatusView.SetProgressDay(progressAfterUpdate), true) 
                        : dayStatusView.GetChangeProgressDayAnimation(progressAfterUpdate, progressIncreased)
                )
            });
        }

        /// <summary>
        /// Used when the previous step is 0. Fish and pipe flow start at once, while in sequence
        /// the water area appears, then fill and day status move from their start to the new
        /// position in parallel, then the status appears.
        /// </summary>
        private static AbstractAction GetFirstDayAnimation(int[] milestones,
            int previousProgress, int currentProgress,
            RetentionProgressViewConfig config, IRetentionProgressView retentionProgressView, 
            IDayStatusView dauDayStatusView) {

            var currentProgressPosition =
                GetCurrentProgressPositionForUpdateAnimations(milestones, previousProgress, currentProgress, config);
            
            var progressDurationMs = config.ProgressBarTransformationAnimationDurationMs;
            return new Parallel(new []{
                dauDayStatusView.GetFishInitAnimation(),
                retentionProgressView.GetWaterFlowsFromPipeAnimation(),
                new Sequence(
                    retentionProgressView.GetInitWaterAreaAnimation(),
                    new Parallel(new [] {
                        dauDayStatusView.GetProgressAnimation(currentProgressPosition, progressDurationMs),
                        retentionProgressView.GetProgressAnimation(currentProgressPosition, progressDurationMs)
                    }),
                    dauDayStatusView.GetStatusInitAnimation()
                )
            });
        }

        /// <summary>
        /// A lost step never counts as reaching a milestone; otherwise the index is where progress
        /// occurs in the array, with -1 read as not found. For {3, 7, 14}, progress 7 gives index 1
        /// and true.
        /// </summary>
        private static bool IsMilestoneReached(int[] milestones, int progress, bool progressLost, out int milestoneIndex) {
            if (progressLost) {
                milestoneIndex = -1;
                return false;
            }
            milestoneIndex = milestones.IndexOf(progress);
            return milestoneIndex > -1;
        }

        private static bool IsLastMilestone(int[] milestones, int milestoneIndex) {
            // True only for the final array index, so -1 and the sentinel never match on a
            // non-empty array.
            return milestoneIndex == milestones.Length - 1;
        }

        /// <summary>
        /// Only the bar's final configured milestone is checked, so this is true when the bar ends
        /// with the overall last milestone.
        /// </summary>
        private static bool IsProgressBarContainsLastMilestone(int[] milestones, RetentionProgressBarViewConfig progressBarConfig) {
            return progressBarConfig.Milestones.Last().Index == milestones.Length - 1;
        }

        /// <summary>
        /// Resolves the bar shown for a progress value before checking it; standing exactly on the
        /// last milestone returns true directly.
        /// </summary>
        private static bool IsProgressBarContainsLastMilestone(int[] milestones, int progress, 
            RetentionProgressViewConfig config) {

            if (milestones.Last() == progress) {
                return true;
            }

            var nextMilestoneIndex = GetNextMilestoneIndex(milestones, progress);
            var progressBarViewConfig = GetProgressBarViewConfig(config, nextMilestoneIndex);
            return IsProgressBarContainsLastMilestone(milestones, progressBarViewConfig);
        }

        /// <summary>
        /// Step 0 is the state before the first day, shown with hidden views and played with the
        /// first-day animation.
        /// </summary>
        private static bool IsInitialDay(int progress) {
            return progress == 0;
        }

        private static bool IsLastMilestoneReached(int[] milestones, int progress) {
            return milestones.Last() == progress;
        }

        /// <summary>
        /// Used while the bar switches layout: the day status jumps and slides, and the fill
        /// slides, from the current position in the old layout to the last passed position in the
        /// new layout. Both actions are returned as list items so the caller runs them in parallel
        /// with the rest of the transformation.
        /// </summary>
        private static List<AbstractAction> GetCurrentProgressUpdateAnimationWhileProgressBarTransforms(
            int[] milestones,
            int previousProgress, int currentProgress, RetentionProgressViewConfig config,
            RetentionProgressBarViewConfig progressBarConfig, IDayStatusView dayStatusView, 
            IRetentionProgressView retentionProgressView) {

            var currentProgressPosition =
                GetCurrentProgressPositionForUpdateAnimations(milestones, previousProgress, currentProgress, config);
            var progressDurationMs = config.ProgressBarTransformationAnimationDurationMs;
            
            var actions = new List<AbstractAction>();
            // The new layout must list at least one passed milestone, or Last() throws.
            var lastPassedMilestoneConfig = progressBarConfig.PassedMilestones.Last();
            var position = lastPassedMilestoneConfig.Position;

            actions.Add(new Parallel(new [] {
                dayStatusView.GetFishJumpAnimation(),
                dayStatusView.GetProgressAnimation(position, progressDurationMs, currentProgressPosition)
            }));
            
            actions.Add(retentionProgressView.GetProgressAnimation(position, progressDurationMs, currentProgressPosition));

            return actions;
        }

        /// <summary>
        /// Resting position of a progress value: the last milestone's configured position once it
        /// is reached, otherwise an interpolation inside the bar picked by the next milestone.
        /// </summary>
        private static float GetCurrentProgressPosition(int[] milestones, int progress,
            RetentionProgressViewConfig config) {

            if (IsLastMilestoneReached(milestones, progress)) {
                return GetLastMilestoneConfig(config).Position;
            }

            var nextMilestoneIndex = GetNextMilestoneIndex(milestones, progress);
            var progressBarViewConfig = GetProgressBarViewConfig(config, nextMilestoneIndex);
            return GetProgressPosition(milestones, progress, nextMilestoneIndex, progressBarViewConfig);
        }

        /// <summary>
        /// The segment is chosen from previousProgress, so the new value is placed in the old
        /// layout even when reaching a milestone would pick another bar.
        /// </summary>
        private static float GetCurrentProgressPositionForUpdateAnimations(int[] milestones,
            int previousProgress, int currentProgress, RetentionProgressViewConfig config) {

            if (IsLastMilestoneReached(milestones, currentProgress)) {
                return GetLastMilestoneConfig(config).Position;
            }

            var nextMilestoneIndex = GetNextMilestoneIndex(milestones, previousProgress);
            var progressBarViewConfig = GetProgressBarViewConfig(config, nextMilestoneIndex);
            return GetProgressPosition(milestones, currentProgress, nextMilestoneIndex, progressBarViewConfig);
        }

        /// <summary>
        /// Places both steps on one segment so the movement interpolates in one layout; the segment
        /// ends at the milestone next after previousProgress. With milestones {3, 7} and the bar
        /// from the GetProgressPosition example, previous 4 and current 5 both use index 1 and give
        /// 0.525 and 0.65.
        /// </summary>
        private static (float previous, float current) GetPreviousAndCurrentProgressPositionsForUpdateAnimations(
            int[] milestones, int previousProgress, int currentProgress, RetentionProgressViewConfig config) {

            int nextMilestoneIndex;
            RetentionProgressBarViewConfig progressBarViewConfig;

            if (IsLastMilestoneReached(milestones, currentProgress)) {
                // Reaching the final milestone pins the segment to the last index in the last bar,
                // because the next-index search would return the sentinel.
                nextMilestoneIndex = milestones.Length - 1;
                progressBarViewConfig = config.ProgressBars.Last();
            } else {
                nextMilestoneIndex = GetNextMilestoneIndex(milestones, previousProgress);
                progressBarViewConfig = GetProgressBarViewConfig(config, nextMilestoneIndex);    
            }
            
            var previousProgressPosition = GetProgressPosition(milestones, previousProgress, nextMilestoneIndex, 
                progressBarViewConfig);
            
            var currentProgressPosition = GetProgressPosition(milestones, currentProgress, nextMilestoneIndex, 
                progressBarViewConfig);
            
            return (previousProgressPosition, currentProgressPosition);
        }

        /// <summary>
        /// Interpolates linearly towards the next milestone's position in this bar. The start
        /// position is the preceding milestone in this bar, else the bar's last passed slot, else
        /// 0; the start day is the previous milestone's day, or 0 before the first. A positive
        /// PreviousStepPosition makes the line end there, one day before the milestone.
        /// nextMilestoneIndex must be a real array index that this bar lists.
        /// </summary>
        private static float GetProgressPosition(int[] milestones, int progress, int nextMilestoneIndex, 
            RetentionProgressBarViewConfig progressBarConfig) {
            
            var milestoneConfigs = progressBarConfig.Milestones;
            var index = milestoneConfigs.IndexOf(x => x.Index == nextMilestoneIndex);
            var nextMilestone = milestones[nextMilestoneIndex];
            var nextMilestoneConfig = milestoneConfigs[index];

            // Landing exactly on the milestone uses its configured position, jumping over the gap
            // left after PreviousStepPosition.
            if (nextMilestone == progress) {
                return nextMilestoneConfig.Position;
            }
            
            var firstPosition = 0f;
            var passedMilestonesConfigs = progressBarConfig.PassedMilestones;
            if (index > 0) {
                firstPosition = milestoneConfigs[index - 1].Position;
            } else if (passedMilestonesConfigs.Any()) {
                firstPosition = passedMilestonesConfigs.Last().Position;
            }

            var firstMilestone = nextMilestoneIndex > 0 ? milestones[nextMilestoneIndex - 1] : 0;
            var positionWidth = nextMilestoneConfig.PreviousStepPosition > 0  
                ? nextMilestoneConfig.PreviousStepPosition 
                : nextMilestoneConfig.Position;
            
            var milestoneWidth = nextMilestoneConfig.PreviousStepPosition > 0  
                ? nextMilestone - 1
                : nextMilestone;
            
            // Example: milestones {3, 7}, bar milestones index 0 at 0.4 and index 1 at 0.9, no
            // PreviousStepPosition. Progress 5 has next index 1: start 0.4 at day 3, end 0.9 at
            // day 7, step 0.5 / 4 = 0.125, result 0.4 + 2 * 0.125 = 0.65. With
            // PreviousStepPosition 0.8 on index 1, the end becomes 0.8 at day 6 and the step 0.4 /
            // 3.
            var step = (positionWidth - firstPosition) / (milestoneWidth - firstMilestone);

            return firstPosition + (progress - firstMilestone) * step;
        }

        /// <summary>
        /// Creates the root view, the day status and all milestone views for one progress value
        /// without parenting them, leaving the caller free to add more views before BuildScene.
        /// </summary>
        private (IRetentionProgressView retentionProgressView,
            List<IPassedMilestoneView> passedMilestones,
            List<IUpcomingMilestoneView> upcomingMilestones,
            ILastMilestoneView lastMilestoneView, 
            IDayStatusView dayStatusView) CreateRetentionProgressViews(
                RetentionProgressViewConfig config, int[] milestones, int progress) {

            // Computed once and shared by the root fill and the day status so both start at the
            // same point.
            var currentProgressPosition = GetCurrentProgressPosition(milestones, progress, config);

            var retentionProgressView = CreateRetentionProgressView(config, milestones, progress, 
                currentProgressPosition);
            
            var dayStatusView = CreateProgressDayStatusView(progress, currentProgressPosition, config);

            var (passedMilestones, upcomingMilestones, lastMilestoneView) = GetMilestones(config, milestones, progress);
            
            return (retentionProgressView, passedMilestones, upcomingMilestones, lastMilestoneView, dayStatusView);
        }

        private IRetentionProgressView CreateRetentionProgressView(RetentionProgressViewConfig config, int[] milestones, 
            int progress, float currentProgressPosition) {

            var retentionProgressView =
                _uiFactory.Create<IRetentionProgressView>(_pathResolver.GetRetentionProgressViewPath(), true);

            retentionProgressView.SetProgress(currentProgressPosition);
            // The additional bar part is hidden when the shown bar already ends at the last
            // milestone.
            if (IsProgressBarContainsLastMilestone(milestones, progress, config)) {
                retentionProgressView.SetAdditionalPartToHiddenState();
            }
            
            // On step 0 the water area starts hidden; the first-day animation reveals it.
            if (IsInitialDay(progress)) {
                retentionProgressView.SetInitialWaterAreaToHiddenState();
            }
            
            return retentionProgressView;
        }
        
        /// <summary>
        /// Splits the chosen bar around the next milestone index: configured passed slots and bar
        /// milestones below the index become passed views, those at or above it become upcoming
        /// views except the overall last one, which gets its own view.
        /// </summary>
        private (List<IPassedMilestoneView> passedMilestones, 
            List<IUpcomingMilestoneView> upcomingMilestones, 
            ILastMilestoneView lastMilestoneView) GetMilestones(
                RetentionProgressViewConfig config, int[] milestones, int progress) {

            var nextMilestoneIndex = GetNextMilestoneIndex(milestones, progress);
            var progressBarViewConfig = GetProgressBarViewConfig(config, nextMilestoneIndex);

            var passedMilestones = CreatePassedMilestones(progressBarViewConfig, nextMilestoneIndex);
            var upcomingMilestoneViews = CreateUpcomingMilestones(progressBarViewConfig, milestones, 
                nextMilestoneIndex);

            var lastMilestoneView = CreateLastMilestoneView(progressBarViewConfig, milestones, progress);

            return (passedMilestones, upcomingMilestoneViews, lastMilestoneView);
        }

        private List<IPassedMilestoneView> CreatePassedMilestones(RetentionProgressBarViewConfig progressBarConfig, int nextMilestoneIndex) {
            var passedMilestones = CreatePassedMilestonesFromConfig(progressBarConfig);
            
            // Configured slots come first and reached bar milestones after them; the order matters
            // because GetPassedMilestonesChangePositionAnimation maps views to positions by list
            // index.
            passedMilestones.AddRange(CreatePassedMilestonesLowerThanNextMilestoneIndex(progressBarConfig, nextMilestoneIndex));

            return passedMilestones;
        }

        private List<IPassedMilestoneView> CreatePassedMilestonesFromConfig(RetentionProgressBarViewConfig progressBarConfig) {
            var passedMilestones = new List<IPassedMilestoneView>();
            var passedMilestonesConfigs = progressBarConfig.PassedMilestones;
            foreach (var passedMilestonesConfig in passedMilestonesConfigs) {
                var position = passedMilestonesConfig.Position;
                passedMilestones.Add(CreatePassedMilestoneView(position, true));
            }

            return passedMilestones;
        }

        /// <summary>
        /// With the sentinel index every milestone in the bar counts as passed.
        /// </summary>
        private List<IPassedMilestoneView> CreatePassedMilestonesLowerThanNextMilestoneIndex(
            RetentionProgressBarViewConfig progressBarConfig, int nextMilestoneIndex) {
            
            var passedMilestones = new List<IPassedMilestoneView>();
            var milestoneConfigs = progressBarConfig.Milestones;
            foreach (var milestoneViewConfig in milestoneConfigs) {
                var index = milestoneViewConfig.Index;
                if (index >= nextMilestoneIndex) {
                    continue;
                }
                var position = milestoneViewConfig.Position;
                passedMilestones.Add(CreatePassedMilestoneView(position, true));
            }

            return passedMilestones;
        }

        private List<IUpcomingMilestoneView> CreateUpcomingMilestones(RetentionProgressBarViewConfig progressBarConfig,
            int[] milestones, int nextMilestoneIndex) {

            var upcomingMilestones = new List<IUpcomingMilestoneView>();
            var milestoneConfigs = progressBarConfig.Milestones;
            
            foreach (var milestoneViewConfig in milestoneConfigs) {
                var index = milestoneViewConfig.Index;
                
                // The overall last milestone is skipped here because CreateLastMilestoneView owns
                // its view.
                if (index < nextMilestoneIndex || IsLastMilestone(milestones, index)) {
                    continue;
                }
                
                var position = milestoneViewConfig.Position;
                var milestoneSkin = milestoneViewConfig.Skin;
                var milestoneDay = milestones[index];
                upcomingMilestones.Add(CreateUpcomingMilestoneView(position, milestoneSkin, milestoneDay));
            }

            return upcomingMilestones;
        }

        /// <summary>
        /// visible is false for a view created ahead of its show animation.
        /// </summary>
        private IPassedMilestoneView CreatePassedMilestoneView(float position, bool visible) {
            var passedMilestoneView = _uiFactory.Create<IPassedMilestoneView>(
                _pathResolver.GetRetentionProgressPassedMilestoneViewPath(), true);
            
            passedMilestoneView.SetVisibility(visible);
            passedMilestoneView.Position = position;
            
            return passedMilestoneView;
        }

        private IUpcomingMilestoneView CreateUpcomingMilestoneView(float position, string milestoneSkin, int milestoneDay) {
            var upcomingMilestoneView = _uiFactory.Create<IUpcomingMilestoneView>(
                _pathResolver.GetRetentionProgressUpcomingMilestoneViewPath(), true);
            
            upcomingMilestoneView.SetSkin(milestoneSkin);
            upcomingMilestoneView.SetMilestoneDay(milestoneDay);
            upcomingMilestoneView.Position = position;
            
            return upcomingMilestoneView;
        }

        private ILastMilestoneView CreateLastMilestoneView(RetentionProgressBarViewConfig progressBarConfig,
            int[] milestones, int progress) {

            // No separate view exists once the last milestone is reached; BuildScene skips the
            // null.
            if (IsLastMilestoneReached(milestones, progress)) {
                return null;
            }

            var lastMilestoneView = _uiFactory.Create<ILastMilestoneView>(_pathResolver.GetRetentionProgressLastMilestoneViewPath(), true);
            lastMilestoneView.SetMilestoneDay(milestones.Last());
            
            // Sits at its configured spot when this bar includes it, otherwise waits at the far
            // end of the bar.
            lastMilestoneView.Position = IsProgressBarContainsLastMilestone(milestones, progressBarConfig)
                ? progressBarConfig.Milestones.Last().Position
                : MaxProgressBarPosition;
            return lastMilestoneView;
        }
        
        private IDayStatusView CreateProgressDayStatusView(int progress, float currentProgressPosition, RetentionProgressViewConfig config) {
            var dayStatusView = _uiFactory.Create<IDayStatusView>(_pathResolver.GetRetentionProgressDayStatusViewPath(), true);

            // Before the first day the status is hidden at the config's start point and already
            // shows day 1, the day the first-day animation reveals.
            if (IsInitialDay(progress)) {
                dayStatusView.SetToHiddenState();
                dayStatusView.Position = config.InitPosition;
                dayStatusView.SetProgressDay(progress + 1);
            } else {
                dayStatusView.Position = currentProgressPosition;
                dayStatusView.SetProgressDay(progress);
            }

            return dayStatusView;
        }
        
        /// <summary>
        /// Fills a RetentionProgressAnimations for the step from PreviousStep to CurrentStep. One
        /// of the first-day, fallback or update animations is set, checked in that order. Milestone
        /// collection is added after that, and a bar transformation when the next milestone lives
        /// in another bar config. Properties not set keep their defaults.
        /// </summary>
        private RetentionProgressAnimations GetRetentionProgressAnimations(RetentionProgressViewConfig config, int[] milestones,
            MilestonesProgressModel milestonesProgressModel, List<IPassedMilestoneView> passedMilestones, 
            List<IUpcomingMilestoneView> upcomingMilestones, ILastMilestoneView lastMilestoneView, IDayStatusView dayStatusView,
            IRetentionProgressView retentionProgressView) {

            var retentionProgressAnimations = new RetentionProgressAnimations();
            var previousProgress = milestonesProgressModel.PreviousStep;
            var currentProgress = milestonesProgressModel.CurrentStep;
            
            if (IsInitialDay(previousProgress)) {
                retentionProgressAnimations.FirstDayAnimation = GetFirstDayAnimation(milestones, previousProgress, 
                    currentProgress, config, retentionProgressView, dayStatusView);
            } else if (milestonesProgressModel.ProgressLost) {
                // When progress is lost the sound always plays; the bar only moves back when
                // FallbackHappened is set.
                var fallbackSoundAction = retentionProgressView.GetPlayFallbackSoundAction();
                retentionProgressAnimations.FallbackAnimation = milestonesProgressModel.FallbackHappened 
                    ? new Parallel(GetUpdateProgressAnimation(milestones, previousProgress, currentProgress, config, 
                        retentionProgressView, dayStatusView), fallbackSoundAction)
                    : fallbackSoundAction;
            } else {
                retentionProgressAnimations.UpdateProgressAnimation =
                    new Parallel(retentionProgressView.GetWaterFlowsFromPipeAnimation(), GetUpdateProgressAnimation(milestones,
                        previousProgress, currentProgress, config, retentionProgressView, dayStatusView));
            }

            // Checked against the current step; a lost step never triggers collection.
            if (IsMilestoneReached(milestones, currentProgress, milestonesProgressModel.ProgressLost, out var milestoneIndex)) {
                if (!IsLastMilestone(milestones, milestoneIndex)) {
                    // The first upcoming view is taken as the one just reached, since upcoming
                    // views were built at the previous step starting from its next milestone.
                    retentionProgressAnimations.MilestoneTransformsIntoPassedAnimation = 
                        GetCollectableMilestoneTransformsIntoPassedAnimation(upcomingMilestones.First(), passedMilestones);
                    
                    var nextMilestoneIndex = milestoneIndex + 1;
                    var currentProgressBarConfig = GetProgressBarViewConfig(config, milestoneIndex);
                    var nextProgressBarConfig = GetProgressBarViewConfig(config, nextMilestoneIndex);

                    // GetProgressBarViewConfig returns the config objects themselves, so different
                    // references mean the next milestone belongs to another bar layout.
                    if (!ReferenceEquals(currentProgressBarConfig, nextProgressBarConfig)) {
                        var progressBarTransformationAnimations = new List<AbstractAction>();
                        var progressBarTransformationAnimationDurationMs =
                            config.ProgressBarTransformationAnimationDurationMs;
                        // The passed list already holds the view appended by the collect animation
                        // above, so that view moves with the others.
                        progressBarTransformationAnimations.AddRange(
                            GetPassedMilestonesChangePositionAnimation(nextProgressBarConfig, passedMilestones, 
                                progressBarTransformationAnimationDurationMs
                            )
                        );

                        progressBarTransformationAnimations.AddRange(
                            GetNewUpcomingMilestonesAppearAnimation(milestones, nextMilestoneIndex, 
                                upcomingMilestones, nextProgressBarConfig, 
                                progressBarTransformationAnimationDurationMs, 
                                config.UpcomingMilestoneAppearanceDelayMs
                            )
                        );

                        // If the new layout ends at the last milestone, the extra part hides and
                        // the last milestone view slides from the far end to its configured spot.
                        if (IsProgressBarContainsLastMilestone(milestones, nextProgressBarConfig)) {
                            progressBarTransformationAnimations.Add(retentionProgressView.GetHideAdditionalPartAnimation());
                            var lastMilestonePosition = nextProgressBarConfig.Milestones.Last().Position;
                            progressBarTransformationAnimations.Add(lastMilestoneView.GetProgressAnimation(
                                lastMilestonePosition, progressBarTransformationAnimationDurationMs));
                        }

                        progressBarTransformationAnimations.AddRange(
                            GetCurrentProgressUpdateAnimationWhileProgressBarTransforms(
                                milestones, previousProgress, currentProgress, 
                                config, nextProgressBarConfig, dayStatusView, 
                                retentionProgressView
                            )
                        );

                        retentionProgressAnimations.ProgressBarTransformationAnimation =
                            new Parallel(progressBarTransformationAnimations);
                    }
                } else {
                    // Reaching the final milestone collects the separate last milestone view
                    // instead of an upcoming one, and no bar transformation follows.
                    retentionProgressAnimations.MilestoneTransformsIntoPassedAnimation = 
                        GetCollectableMilestoneTransformsIntoPassedAnimation(lastMilestoneView, passedMilestones);
                }
            }

            return retentionProgressAnimations;
        }

        /// <summary>
        /// Creates a hidden passed view at the collectable milestone's position and appends it to
        /// the caller's list so BuildScene attaches it; the collect and the show then play
        /// together.
        /// </summary>
        private AbstractAction GetCollectableMilestoneTransformsIntoPassedAnimation(ICollectableMilestoneView collectableMilestone,
            List<IPassedMilestoneView> passedMilestones) {

            var newPassedMilestoneView = CreatePassedMilestoneView(collectableMilestone.Position, false);
            passedMilestones.Add(newPassedMilestoneView);
            return new Parallel(new [] {
                collectableMilestone.GetCollectAction(), 
                newPassedMilestoneView.GetShowAction()
            });
        }

        /// <summary>
        /// Creates an upcoming view for each milestone of the new bar, leaving out the overall last
        /// one, starts it at the far end and slides it to its configured position. Starts are
        /// staggered by the appearance delay, capped at half the duration, and each slide lasts the
        /// remaining time so all finish together. With duration 1000 and delay 300 the delays are
        /// 0, 300, 500, 500 and the slides 1000, 700, 500, 500.
        /// </summary>
        private List<AbstractIntervalAction> GetNewUpcomingMilestonesAppearAnimation(int[] milestones, 
            int nextMilestoneIndex, List<IUpcomingMilestoneView> upcomingMilestones, RetentionProgressBarViewConfig progressBarConfig,
            int progressBarTransformationAnimationDurationMs, int upcomingMilestoneAppearanceDelayMs) {

            var animations = new List<AbstractIntervalAction>();
            var milestoneViewConfigs = progressBarConfig.Milestones;

            var milestonesCount = IsProgressBarContainsLastMilestone(milestones, progressBarConfig)
                ? milestoneViewConfigs.Length - 1
                : milestoneViewConfigs.Length;

            var delayMs = 0;
            for (var i = 0; i < milestonesCount; i++) {
                // Day values assume the bar's milestone configs begin at nextMilestoneIndex and
                // follow in array order.
                var upcomingMilestoneView = CreateUpcomingMilestoneView(
                    MaxProgressBarPosition, 
                    milestoneViewConfigs[i].Skin, 
                    milestones[nextMilestoneIndex + i]
                );
                
                upcomingMilestones.Add(upcomingMilestoneView);
                animations.Add(new SequenceInterval(new EmptyIntervalAction(delayMs), 
                        upcomingMilestoneView.GetProgressAnimation(milestoneViewConfigs[i].Position, 
                            progressBarTransformationAnimationDurationMs - delayMs)
                    )
                );
                delayMs = Math.Min(delayMs + upcomingMilestoneAppearanceDelayMs,
                    progressBarTransformationAnimationDurationMs / 2);
            }
            
            return animations;
        }

        /// <summary>
        /// The overall last milestone is read as the final milestone of the final bar.
        /// </summary>
        private static MilestoneViewConfig GetLastMilestoneConfig(RetentionProgressViewConfig config) {
            return config.ProgressBars.Last().Milestones.Last();
        }
    }
}
