/*
 * Animates one tier of the trail and completes with Unit.Nothing when it ends. OnStart can first
 * play the bingo catch sequence, then runs the character from the tier's current progress value to
 * its final one. Each step of the linear run pushes the value to the content, the character and
 * the progress bar. It also marks milestones that are passed and reachable, and hides the
 * grand-reward tooltip once the finish becomes visible. Milestones are evenly spaced, and the
 * constructor works out the first milestone not yet reached, which the frame updates then advance.
 */
using System;
using System.Threading.Tasks;
using Core;
using Core.Utils;
using BB.Bingo.RoomModules.PlainTrail.Common;
using BB.Bingo.RoomModules.PlainTrail.Common.Models;
using BB.Bingo.RoomModules.PlainTrail.MiniGame.Views;
using BB.Controllers;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Utils;
using Unit = Monosyne.Unit;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame
{
    internal class PlainTrailMiniGameController : ControllerWithResultBase<Unit>
    {
        private readonly PlainTrailMiniGameAffectedTierModel _affectedTierModel;
        private readonly IPlainTrailMiniGameContentView _miniGameContentView;
        private readonly PlainTrailConfig _config;
        private readonly bool _showBingoCounterAnimation;

        /// <summary>
        /// Equal spacing between milestones: 4 milestones give 0.25. With 0 milestones the float
        /// division yields infinity instead of throwing.
        /// </summary>
        private readonly float _milestonesDistance;

        private bool _grandRewardTooltipFinishStateApplied;
        /// <summary>
        /// Index of the first milestone whose GoalPoints is above CurrentPoints. A negative value
        /// turns off the milestone checks in CharacterAchievedMilestone.
        /// </summary>
        private int _currentMilestoneIndex;
        /// <summary>
        /// Progress threshold of the current milestone: with 4 milestones and index 1, it is 0.25 *
        /// 2 = 0.5.
        /// </summary>
        private double _currentMilestoneProgressValue;
        
        public PlainTrailMiniGameController(Parameters parameters)
        {
            _affectedTierModel = parameters.MiniGameAffectedTierModel;
            _miniGameContentView = parameters.MiniGameContentView;
            _config = parameters.Config;
            _grandRewardTooltipFinishStateApplied = parameters.GrandRewardTooltipStateApplied;
            _showBingoCounterAnimation = parameters.ShowBingoCounterAnimation;
            _milestonesDistance = 1f / _affectedTierModel.TierModel.Milestones.Count;

            var tierModel = _affectedTierModel.TierModel;
            _currentMilestoneIndex = tierModel.Milestones.IndexOf(x => x.GoalPoints > tierModel.CurrentPoints);
            _currentMilestoneProgressValue = CalculateMilestoneProgressValue(_milestonesDistance, _currentMilestoneIndex);
        }

        public override bool HasFastInitialization => true;
        
        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// The result reaches the caller through Complete, not through this method's task. Complete
        /// runs even if the controller stopped partway through.
        /// </summary>
        protected override async void OnStart()
        {
            if (_showBingoCounterAnimation)
            {
                await PlayCatchBingoAnimationAsync();    
            }
            
            // Skips the run if the controller was stopped during the catch animation.
            if (IsControllerAlive)
            {
                await ShowCharacterRunAnimationAsync(_affectedTierModel.TierModel.CurrentProgressValue,
                    _affectedTierModel.FinalProgressValue,
                    _config.CharacterProgressAnimationDurationMs, _affectedTierModel.IsCompleted);
            }

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
        
        /// <summary>
        /// The task for ReadyToCatchBingo is created before the flow runs, so an event raised as
        /// soon as the counter animation starts is still caught. The steps are: start the counter
        /// animation, wait for that event, then play the character's catch state.
        /// </summary>
        private Task PlayCatchBingoAnimationAsync()
        {
            var waitReadyToCatchBingoEventTask = TaskUtils.FromEventSafe(
                registerEvent => _miniGameContentView.BingoCounterComponent.ReadyToCatchBingo += registerEvent, 
                unregisterEvent => _miniGameContentView.BingoCounterComponent.ReadyToCatchBingo -= unregisterEvent,
                StopToken);

            return new Flow(StopToken, "ShowBingoCatchFlow")
                .WithVoid(() => _miniGameContentView.BingoCounterComponent.PlayAnimationAsync())
                .WithTask(() => waitReadyToCatchBingoEventTask)
                .WithTask(() => _miniGameContentView.CharacterComponent.CatchBingoAsync())
                .Run();
        }

        /// <summary>
        /// Subscribes to ReadyToStartMoving before the flow starts, then starts the run, waits for
        /// the event, and moves the character. A completed tier ends with the stop, the progress
        /// bar win and the finish win animations. Any other tier ends by awaiting the stop state
        /// alone.
        /// </summary>
        private Task ShowCharacterRunAnimationAsync(float progressFrom, float progressTo, int runDurationMs, bool isTierCompleted)
        {
            var waitReadyToStartMovingEventTask = TaskUtils.FromEventSafe(
                registerEvent => _miniGameContentView.CharacterComponent.ReadyToStartMoving += registerEvent, 
                unregisterEvent => _miniGameContentView.CharacterComponent.ReadyToStartMoving -= unregisterEvent,
                StopToken);

            var flow = new Flow(StopToken, nameof(ShowCharacterRunAnimationAsync))
                .WithVoid(() => _miniGameContentView.CharacterComponent.StartMovementAsync())
                .WithTask(() => waitReadyToStartMovingEventTask)
                .WithTask(() => MoveCharacterAsync(progressFrom, progressTo, runDurationMs));

            if (isTierCompleted)
            {
                flow.WithVoid(() => _miniGameContentView.CharacterComponent.StopMovementAsync())
                    .WithVoid(() => _miniGameContentView.ProgressBarComponent.ShowWinAnimationAsync())
                    .WithTask(_miniGameContentView.FinishComponent.ShowWinAnimationAsync);
            }
            else
            {
                flow.WithTask(_miniGameContentView.CharacterComponent.StopMovementAsync);
            }

            return flow.Run();
        }

        /// <summary>
        /// Interpolates linearly from progressFrom to progressTo over durationMs on the content
        /// view's frame pulse. For example, 0.2 to 0.6 over 1000 ms gives about 0.4 at 500 ms, and
        /// each value goes to OnUserAnimatedProgressValueChanged.
        /// </summary>
        private Task MoveCharacterAsync(float progressFrom, float progressTo, int durationMs)
        {
            var interval = new InterpolateIntervalAction<float>()
                .WithParameters(durationMs, progressFrom, progressTo, MathHelper.LinearFloatInterpolationDelegate)
                .WithAction(OnUserAnimatedProgressValueChanged);

            return interval.StartActionAsync(_miniGameContentView.FramePulse, StopToken);
        }
        
        private void OnUserAnimatedProgressValueChanged(float progressValue)
        {
            _miniGameContentView.SetContentProgress(progressValue);
            _miniGameContentView.CharacterComponent.SetProgress(progressValue);
            _miniGameContentView.ProgressBarComponent.SetProgress(progressValue);

            // At most one milestone advances per step, because this is an if, not a loop. If a
            // step jumps past two thresholds, the second is marked on a later step while the value
            // is still above it.
            if (CharacterAchievedMilestone(progressValue))
            {
                var achievedMilestone = _affectedTierModel.TierModel.Milestones[_currentMilestoneIndex];

                // The last milestone is never set to the win state here, and the index stays on
                // it.
                if (!achievedMilestone.IsLast)
                {
                    _miniGameContentView.TierComponent.GetMilestoneView(achievedMilestone.Number).SetStateWin();
                    _miniGameContentView.ProgressBarComponent.SetMilestoneWinState(achievedMilestone.Number);
                    
                    _currentMilestoneIndex++;
                    _currentMilestoneProgressValue = CalculateMilestoneProgressValue(_milestonesDistance, _currentMilestoneIndex);
                }
            }
            
            UpdateGrandRewardTooltipState();
        }

        /// <summary>
        /// The index is zero-based, so milestone i's threshold is the end of its own segment rather
        /// than the start.
        /// </summary>
        protected float CalculateMilestoneProgressValue(float milestoneDistance, int milestoneIndex)
        {
            // 0.333 * 1 = 0.333;
            // 0.333 * 2 = 0.666;
            // 0.333 * 3 = 0.999;
            return milestoneDistance * (milestoneIndex + 1);
        }

        /// <summary>
        /// Both conditions must hold, so a milestone the tier's final points cannot reach is never
        /// marked, even when the animation passes its threshold. With GoalPoints 300 and
        /// FinalPoints 250, this returns false at any progress.
        /// </summary>
        private bool CharacterAchievedMilestone(float progressValue)
        {
            if (_currentMilestoneIndex < 0)
            {
                return false;
            }

            var currentMilestone = _affectedTierModel.TierModel.Milestones[_currentMilestoneIndex];
            return progressValue >= _currentMilestoneProgressValue &&
                   _affectedTierModel.FinalPoints >= currentMilestone.GoalPoints;
        }
        
        /// <summary>
        /// Hides the tooltip the first time the finish becomes visible. After that the flag
        /// short-circuits every later step.
        /// </summary>
        private void UpdateGrandRewardTooltipState()
        {
            if (_grandRewardTooltipFinishStateApplied)
            {
                return;
            }

            var isFinishVisible = PlainTrailUtils.IsFinishVisible(
                _miniGameContentView.RightScreenSideWorldPosition.X,
                _miniGameContentView.FinishComponent.LeftWorldPosition.X,
                _miniGameContentView.FinishComponent.RightWorldPosition.X,
                _config.FinishVisibilityPercentage);

            if (isFinishVisible)
            {
                _miniGameContentView.GrandRewardsComponent.Hide();
                _grandRewardTooltipFinishStateApplied = true;
            }
        }
        
        /// <summary>
        /// Carries the values that PlainTrailMiniGame passes into the controller's constructor,
        /// which copies them into its own fields.
        /// </summary>
        internal class Parameters
        {
            public readonly PlainTrailMiniGameAffectedTierModel MiniGameAffectedTierModel;
            public readonly IPlainTrailMiniGameContentView MiniGameContentView;
            public readonly PlainTrailConfig Config;
            public bool GrandRewardTooltipStateApplied;
            public bool ShowBingoCounterAnimation;

            public Parameters(PlainTrailMiniGameAffectedTierModel miniGameAffectedTierModel,
                IPlainTrailMiniGameContentView miniGameContentView,
                PlainTrailConfig config,
                bool grandRewardTooltipStateApplied, 
                bool showBingoCounterAnimation)
            {
                MiniGameAffectedTierModel = miniGameAffectedTierModel;
                MiniGameContentView = miniGameContentView;
                Config = config;
                GrandRewardTooltipStateApplied = grandRewardTooltipStateApplied;
                ShowBingoCounterAnimation = showBingoCounterAnimation;
            }
        }
    }
}
