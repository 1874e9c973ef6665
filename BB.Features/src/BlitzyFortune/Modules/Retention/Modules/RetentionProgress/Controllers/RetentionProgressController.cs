/*
 * Drives the retention progress bar while the feature is open. The constructor reads the milestone
 * state, and the progress update only when the retention model reports updates. OnInitialize then
 * builds either an animated bar or a static bar, attaches the rescue view and registers animations
 * with the shared animator under named priorities. OnStart and OnStop add and remove the bar on
 * the canvas and the highlighter, and OnDispose disposes it. OnInitialize must run before OnStart,
 * because _retentionProgressView is null until it has run.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views;
using BB.Features.BlitzyFortune.Views;
using BB.Features.BlitzyFortune.Views.Animations;
using BB.MonosyneExt.Actions;
using BB.Utils;
using Monosyne.Actions;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Controllers
{
    internal class RetentionProgressController : ControllerBase
    {
        private readonly RetentionModel _retentionModel;
        private readonly IBlitzyFortuneAnimator _blitzyFortuneAnimator;
        private readonly IRetentionProgressViewFactory _retentionViewFactory;
        private readonly IBlitzyFortuneSceneHighlighter _highlighter;

        private readonly MilestonesStateModel _milestonesState;
        private readonly MilestonesProgressModel _milestonesProgress;
        /// <summary>
        /// Read once from the opening state. It decides whether the bar also hides for the final
        /// wheel and shows again on the way back.
        /// </summary>
        private readonly bool _finalMilestoneWheelExists;

        /// <summary>
        /// Assigned only in OnInitialize, then used by OnStart, OnStop and OnDispose.
        /// </summary>
        private IRetentionProgressView _retentionProgressView;

        public RetentionProgressController(IBlitzyFortuneContext blitzyFortuneContext, IBlitzyFortuneAnimator blitzyFortuneAnimator, 
            IRetentionProgressViewFactory retentionViewFactory, IBlitzyFortuneSceneHighlighter highlighter)
        {
            _retentionModel = blitzyFortuneContext.OpenState.RetentionModel;
            _finalMilestoneWheelExists = blitzyFortuneContext.OpenState.Wheels.HasFinalMilestoneWheels;

            _blitzyFortuneAnimator = blitzyFortuneAnimator;
            _retentionViewFactory = retentionViewFactory;
            _highlighter = highlighter;

            _milestonesState = _retentionModel.RetentionState.MilestonesState;

            // Without updates, _milestonesProgress stays null, and every progress animation and
            // rescue adjustment below is skipped.
            if (_retentionModel.HasRetentionUpdates)
            {
                _milestonesProgress = _retentionModel.RetentionUpdates.MilestonesProgress;
            }
        }

        private bool NeedShowProgress => _milestonesProgress != null;
        private bool ProgressRescueEnabled => _retentionModel.RetentionConfiguration.ProgressRescueEnabled;

        /// <summary>
        /// The view config is loaded by the configuration's name before either branch, because both
        /// the animated and the static bar are built from it.
        /// </summary>
        protected override void OnInitialize()
        {
            var retentionConfiguration = _retentionModel.RetentionConfiguration;
            var retentionProgressViewConfig = _retentionViewFactory.CreateRetentionProgressViewConfig(retentionConfiguration.ConfigName);

            if (NeedShowProgress)
            {
                // The factory returns the view and its animation set together, so the animations
                // match the milestones and progress the view was built with.
                var (retentionProgressView, retentionProgressAnimations) = 
                    _retentionViewFactory.CreateRetentionProgressViewWithProgressAnimations(retentionProgressViewConfig, retentionConfiguration.Milestones, _milestonesProgress);
                
                _retentionProgressView = retentionProgressView;
                
                RegisterAnimations(retentionProgressAnimations);
            }
            else
            {
                // With no progress update, the bar is drawn directly at the stored current step
                // and no progress animations are registered.
                _retentionProgressView = _retentionViewFactory.CreateStaticRetentionProgressView(retentionProgressViewConfig,
                    retentionConfiguration.Milestones, _milestonesState.CurrentStep);
            }

            // This must follow view creation, because AddProgressRescueView attaches the rescue
            // view to _retentionProgressView.
            if (ProgressRescueEnabled)
            {
                AddProgressRescueView();
            }

            // The hide and show animations are fetched separately for the opening and for the
            // switch back from the final wheel.
            if (_finalMilestoneWheelExists)
            {
                _blitzyFortuneAnimator.RegisterOpeningAnimation(_retentionProgressView.GetHideAnimation(), BlitzyFortuneOpeningAnimationsPriority.HideRegularWheelAnimation);
                _blitzyFortuneAnimator.RegisterSwitchFromFinalToRegularWheelAnimation(_retentionProgressView.GetShowAnimation(), BlitzyFortuneSwitchFromFinalToRegularWheelAnimationsPriority.ShowRegularWheelAnimation);
            }

            // Registered in every case, whether or not a final milestone wheel exists.
            _blitzyFortuneAnimator.RegisterGoldenWheelTransformationAction(_retentionProgressView.GetHideAnimation(), BlitzyFortuneGoldenWheelTransformationStep.HideRegularWheel);
        }

        protected override void OnStart()
        {
            // Registers the Content of the view rather than the view itself, which is then added
            // to the canvas.
            _highlighter.RegisterHighlightableTarget(HighlightableTargetId.RetentionProgressBar, _retentionProgressView.Content);
            Canvas.AddChild(_retentionProgressView);
        }

        /// <summary>
        /// Undoes OnStart in the same order: the highlight target is unregistered first, then the
        /// view is removed from the canvas.
        /// </summary>
        protected override void OnStop()
        {
            _highlighter.UnregisterHighlightableTarget(HighlightableTargetId.RetentionProgressBar);
            Canvas.RemoveChild(_retentionProgressView);
        }

        protected override void OnDispose()
        {
            _retentionProgressView.Dispose();
        }

        /// <summary>
        /// Each animation has its own opening priority, and the animator orders them by it, not by
        /// the order of these calls.
        /// </summary>
        private void RegisterAnimations(RetentionProgressAnimations retentionProgressAnimations)
        {
            _blitzyFortuneAnimator.RegisterOpeningAnimation(retentionProgressAnimations.FirstDayAnimation, BlitzyFortuneOpeningAnimationsPriority.FirstDayAnimation);
            _blitzyFortuneAnimator.RegisterOpeningAnimation(retentionProgressAnimations.FallbackAnimation, BlitzyFortuneOpeningAnimationsPriority.FallbackAnimation);
            _blitzyFortuneAnimator.RegisterOpeningAnimation(retentionProgressAnimations.UpdateProgressAnimation, BlitzyFortuneOpeningAnimationsPriority.UpdateProgressAnimation);
            _blitzyFortuneAnimator.RegisterOpeningAnimation(retentionProgressAnimations.MilestoneTransformsIntoPassedAnimation, BlitzyFortuneOpeningAnimationsPriority.MilestoneTransformsIntoPassedAnimation);
            _blitzyFortuneAnimator.RegisterOpeningAnimation(retentionProgressAnimations.ProgressBarTransformationAnimation, BlitzyFortuneOpeningAnimationsPriority.TransformProgressBarAnimation);
        }

        /// <summary>
        /// Creates the rescue view first so that its break and refill actions can be registered
        /// before it is attached to the bar.
        /// </summary>
        private void AddProgressRescueView()
        {
            var progressRescueView = CreateProgressRescueView();
            RegisterProgressRescueAnimationsIfNeeded(progressRescueView);
            _retentionProgressView.SetProgressRescueView(progressRescueView);
        }

        /// <summary>
        /// Runs only when there is a progress update. Break and refill are independent, so both are
        /// registered when both flags are set.
        /// </summary>
        private void RegisterProgressRescueAnimationsIfNeeded(IProgressRescueView progressRescueView)
        {
            if (NeedShowProgress)
            {
                if (_milestonesProgress.ProgressRescueMustBeUsed)
                {
                    _blitzyFortuneAnimator.RegisterOpeningAnimation(progressRescueView.GetBreakAction(), BlitzyFortuneOpeningAnimationsPriority.ProgressRescueBreakAnimation);
                }

                if (_milestonesProgress.ProgressRescueReceived)
                {
                    _blitzyFortuneAnimator.RegisterOpeningAnimation(progressRescueView.GetRefillAction(), BlitzyFortuneOpeningAnimationsPriority.ProgressRescueRefillAnimation);
                }
            }
        }

        /// <summary>
        /// Starts from the stored count and undoes this update's changes: plus one when a rescue
        /// must be used and minus one when one was received, so the registered break and refill
        /// actions start from the earlier count. For example, a stored count of 2 with only
        /// must-use set gives a view created with 3; with both flags set it stays 2.
        /// </summary>
        private IProgressRescueView CreateProgressRescueView()
        {
            var progressRescueCount = _milestonesState.ProgressRescueCount;

            if (NeedShowProgress)
            {
                if (_milestonesProgress.ProgressRescueMustBeUsed)
                {
                    progressRescueCount++;
                }

                if (_milestonesProgress.ProgressRescueReceived)
                {
                    progressRescueCount--;
                }
            }

            return _retentionViewFactory.CreateStaticProgressRescueView(progressRescueCount);
        }
    }
}
