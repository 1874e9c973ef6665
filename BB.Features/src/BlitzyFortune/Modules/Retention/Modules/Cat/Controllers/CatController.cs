/*
 * Drives the cat character's reactions on the retention screen. The constructor reads the open
 * state once and reduces it to flags: first entry today, new round, heart lost, progress lost,
 * encouragement, fish tank resized and final wheel present. OnInitialize creates the view and
 * registers opening animations with the shared animator according to those flags, each tagged with
 * a priority, plus the lever pull used when the wheel spins. OnStart attaches the view, registers
 * it for highlighting and subscribes to black-and-white wedge wins. OnStop undoes all three, and
 * OnDispose releases the view.
 */
using Monosyne.Actions;
using BB.Controllers;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.Cat.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.Features.BlitzyFortune.Views.Animations;
using BB.Features.BlitzyFortune.Views;
using BB.Features.BlitzyFortune.Common;
using BB.Features.Communication;
using BB.Assets;
using BB.Utils;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.Cat.Controllers
{
    internal class CatController : ControllerBase
    {
        private readonly bool _isFirstEnterToday;
        private readonly bool _isNewRound;
        private readonly bool _finalWheelExists;

        private readonly bool _encouragementShouldBeSaid;
        private readonly bool _isHeartLost;
        private readonly bool _isProgressLost;
        private readonly bool _isFishTankSizeUpdated;
        
        private readonly ICatViewFactory             _catViewFactory;
        private readonly IBlitzyFortuneAnimator      _blitzyFortuneAnimator;
        private readonly IBlitzyFortuneSceneHighlighter _highlighter;
        private readonly BlitzyFortuneEventAggregator _blitzyFortuneEventAggregator;
        private readonly GameSession                 _gameSession;

        
        private ICatView _catView;

        public CatController(
            IBlitzyFortuneContext blitzyFortuneContext, 
            ICatViewFactory catViewFactory, 
            IBlitzyFortuneAnimator blitzyFortuneAnimator, 
            IBlitzyFortuneSceneHighlighter highlighter,
            BlitzyFortuneEventAggregator blitzyFortuneEventAggregator, 
            GameSession gameSession)
        {
            _catViewFactory = catViewFactory;
            _blitzyFortuneAnimator = blitzyFortuneAnimator;
            _highlighter = highlighter;
            _blitzyFortuneEventAggregator = blitzyFortuneEventAggregator;
            _gameSession = gameSession;
            
            var retentionModel = blitzyFortuneContext.OpenState.RetentionModel;
            var retentionUpdates = retentionModel.RetentionUpdates;

            // A present updates block is what counts as the first entry today here. Every flag
            // below, except the final wheel and progress lost checks, tests this first, so a null
            // RetentionUpdates is never dereferenced.
            _isFirstEnterToday = retentionModel.HasRetentionUpdates;
            _finalWheelExists = blitzyFortuneContext.OpenState.Wheels.HasFinalMilestoneWheels;
            
            _encouragementShouldBeSaid = _isFirstEnterToday && retentionUpdates.HalfProgressEncouragement;
            _isFishTankSizeUpdated = _isFirstEnterToday && retentionUpdates.HasFishTankProgress && retentionUpdates.FishTankProgress.HasFishTankSizeUpdates;
            var catReactionOnMilestonesProgressExist = _isFirstEnterToday && retentionUpdates.HasMilestonesProgress;
            // A new round is one whose previous milestone step was 0. For example, PreviousStep 0
            // takes the greeting path, while PreviousStep 3 takes the welcome-back path.
            _isNewRound = catReactionOnMilestonesProgressExist && retentionUpdates.MilestonesProgress.PreviousStep == 0;
            _isHeartLost = catReactionOnMilestonesProgressExist && retentionUpdates.MilestonesProgress.ProgressRescueMustBeUsed;
            // Taken from the model, which does its own null checks on the updates.
            _isProgressLost = retentionModel.IsProgressLost;
        }

        protected override void OnInitialize()
        {
            // The view must exist before RegisterAnimations, because every registration asks it
            // for an action.
            _catView = _catViewFactory.CreateCatView();
            RegisterAnimations();
        }

        protected override void OnStart()
        {
            // Attaching, highlight registration and subscription are all reversed in OnStop, so a
            // stop followed by a start does not subscribe twice.
            Canvas.AddChild(_catView);
            _highlighter.RegisterHighlightableTarget(HighlightableTargetId.Blitzy, _catView.Content);
            _blitzyFortuneEventAggregator.BlackwhiteWedgeIsWon.Subscribe(OnBlackwhiteWedgeWon);
        }

        protected override void OnStop()
        {
            _highlighter.UnregisterHighlightableTarget(HighlightableTargetId.Blitzy);
            _blitzyFortuneEventAggregator.BlackwhiteWedgeIsWon.Unsubscribe(OnBlackwhiteWedgeWon);
            Canvas.RemoveChild(_catView);
        }

        protected override void OnDispose()
        {
            // The view is disposed only here. Start and stop only add it to and remove it from the
            // canvas, so it survives a restart.
            _catView.Dispose();
        }

        private void OnBlackwhiteWedgeWon(BlackwhiteWonWedgesCombination combination)
        {
            // The None and MainLocked combinations get no celebration; every other combination
            // makes the cat celebrate.
            if (combination.NotIn(BlackwhiteWonWedgesCombination.None, BlackwhiteWonWedgesCombination.MainLocked))
            {
                _blitzyFortuneAnimator.RegisterBlackwhiteWedgeCelebrationAnimation(_catView.GetWedgesWonAnimation());
            }
        }

        private void RegisterAnimations()
        {
            // Each method checks its own flags, so any subset of opening animations may be
            // registered, while the wheel spin animation is always registered.
            RegisterStartingReactionIfNeeded();
            RegisterEncouragementAnimationIfNeeded();
            RegisterProgressAnimationsIfNeeded();
            RegisterStartSpinWheelAnimation();   
        }
        private void RegisterStartingReactionIfNeeded()
        {
            // Skipped when progress was lost, because that case has its own reaction in
            // RegisterProgressAnimationsIfNeeded.
            if (_isFirstEnterToday && !_isProgressLost)
            {
                // The start part also waits for the view's start_water_flow event, and the two
                // parts are registered separately, each under its own priority.
                var (startProgressBarUpdate, waitProgressBarUpdate) = _catView.GetProgressUpdateAnimationStartAndWaitSet();
                // On a new round, the greeting with the player's name is followed by the first-day
                // lever and progress priorities, and the return keeps the welcome-back path from
                // also running.
                if (_isNewRound)
                {
                    _blitzyFortuneAnimator.RegisterOpeningAnimation(
                        _catView.GetLetsGetStartedAnimation(_gameSession.UserProfile.UserName),
                        BlitzyFortuneOpeningAnimationsPriority.GreetingAnimation);
                    _blitzyFortuneAnimator.RegisterOpeningAnimation(
                        startProgressBarUpdate, BlitzyFortuneOpeningAnimationsPriority.CatPullsLeverFirstDayAnimation);
                    _blitzyFortuneAnimator.RegisterOpeningAnimation(
                        waitProgressBarUpdate, BlitzyFortuneOpeningAnimationsPriority.FirstDayAnimation);
                    return;
                }
                // After a lost heart the welcome-back tooltip is left out, but the lever pull and
                // progress update still play.
                if (!_isHeartLost)
                {
                    _blitzyFortuneAnimator.RegisterOpeningAnimation(
                        new FuncAction(_catView.ShowWelcomeBackTooltip), 
                        BlitzyFortuneOpeningAnimationsPriority.CatPullsLeverNotFirstDayAnimation);
                }
                _blitzyFortuneAnimator.RegisterOpeningAnimation(
                    startProgressBarUpdate, BlitzyFortuneOpeningAnimationsPriority.CatPullsLeverNotFirstDayAnimation);
                _blitzyFortuneAnimator.RegisterOpeningAnimation(
                    waitProgressBarUpdate, BlitzyFortuneOpeningAnimationsPriority.UpdateProgressAnimation);
            }
        }
        private void RegisterEncouragementAnimationIfNeeded()
        {
            if (_encouragementShouldBeSaid)
            {
                _blitzyFortuneAnimator.RegisterOpeningAnimation(
                    _catView.GetEncouragementAnimation(),
                    BlitzyFortuneOpeningAnimationsPriority.EncouragementAnimation);
            }
        }

        private void RegisterProgressAnimationsIfNeeded()
        {
            // A lost heart takes precedence over lost progress and, unlike it, still falls through
            // to the final wheel check below.
            if (_isHeartLost)
            {
                _blitzyFortuneAnimator.RegisterOpeningAnimation(
                    _catView.GetHeartLostAnimation(), 
                    BlitzyFortuneOpeningAnimationsPriority.ProgressRescueBreakAnimation);
            }
            else if (_isProgressLost)
            {
                // The start part additionally waits for the view's start_progress_bar_update event
                // before it finishes.
                var (startProgressSaved, waitProgressSaved) = _catView.GetProgressLostAnimationStartAndWaitSet();
                _blitzyFortuneAnimator.RegisterOpeningAnimation(
                    startProgressSaved,
                    BlitzyFortuneOpeningAnimationsPriority.CatReactionOnFallbackAnimation);
                _blitzyFortuneAnimator.RegisterOpeningAnimation(
                    waitProgressSaved,
                    BlitzyFortuneOpeningAnimationsPriority.FallbackAnimation);
                // Lost progress suppresses the fish tank and final wheel reactions.
                return;
            }
            if (_isFishTankSizeUpdated || _finalWheelExists)
            {
                RegisterAnimationAtFinalWheelStep();
            }
        }  
        
        private void RegisterStartSpinWheelAnimation()
        {
            // Registered unconditionally, and under the start-spin category rather than the
            // opening one.
            _blitzyFortuneAnimator.RegisterStartSpinWheelAnimation(
                _catView.GetWheelSpinAnimation(),
                BlitzyFortuneStartSpinWheelAnimationsPriority.CatPullsLeverAnimation);
        }
        private void RegisterAnimationAtFinalWheelStep()
        {
            // Fish tank growth wins when both conditions apply, so the final wheel reaction plays
            // only when the tank did not grow.
            if (_isFishTankSizeUpdated)
            {
                RegisterFinalMilestoneAnimation(_catView.GetFishTankUpdatedAnimationStartAndWaitSet());
                return;
            }

            if (_finalWheelExists)
            {
                RegisterFinalMilestoneAnimation(_catView.GetFinalWheelAnimationStartAndWaitSet());
            }
        }
        /// <summary>
        /// Used for both the fish tank and the final wheel reactions, so both share the same pair
        /// of priorities for hiding the regular wheel and showing the final one.
        /// </summary>
        private void RegisterFinalMilestoneAnimation(
            (AbstractAction StartAndWaitActionSet, AbstractAction WaitActionSet) startAndWaitActionSet)
        {
            _blitzyFortuneAnimator.RegisterOpeningAnimation(
                startAndWaitActionSet.StartAndWaitActionSet,
                BlitzyFortuneOpeningAnimationsPriority.HideRegularWheelAnimation);
            _blitzyFortuneAnimator.RegisterOpeningAnimation(
                startAndWaitActionSet.WaitActionSet,
                BlitzyFortuneOpeningAnimationsPriority.ShowFinalMilestoneWheelAnimation);
        }
    }
}
