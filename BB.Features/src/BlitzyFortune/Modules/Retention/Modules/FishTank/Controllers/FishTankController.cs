/*
 * Drives the fish tank on the retention screen. On initialize it builds the tank from the
 * retention model, starting from the previous size and fish count when an update is pending, so
 * the opening animations it registers with the shared animator can play the change. It may add
 * child controllers for milestone and fish rewards and removes them once the animator reports that
 * the opening animations have played. While started, taps on the main fish request a fish gift and
 * show a reward, a fun fact or a swim. Fact animations raise the main fish in draw order and
 * listen for a touch to close the speech bubble.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Communication;
using BB.Features.BlitzyFortune.Modules.Retention.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Controllers;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Controllers;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views.Config;
using BB.Features.BlitzyFortune.Views;
using BB.Features.BlitzyFortune.Views.Animations;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Utils;
using BB.Features.Utils.Input;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using AbstractAction = Monosyne.Actions.AbstractAction;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Controllers
{
    internal class FishTankController : ControllerBase
    {
        private readonly RetentionModel _retentionModel;
        private readonly IFishTankViewFactory _fishTankViewFactory;
        private readonly IInputListener _inputListener;
        private readonly IBlitzyFortuneAnimator _blitzyFortuneAnimator;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBlitzyFortuneAnalytics _blitzyFortuneAnalytics;
        private readonly IBlitzyFortuneSceneHighlighter _highlighter;
        private readonly IBlitzyFortuneCommunicationService _blitzyFortuneCommunicationService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IRewardsManager _rewardsManager;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;

        /// <summary>
        /// Views and config are set in OnInitialize, and everything from OnStart on relies on them.
        /// </summary>
        private IFishTankView _fishTankView;
        private IMainFishView _mainFishView;
        private FishTankAnimationConfig _animationConfig;
        /// <summary>
        /// This touch subscription exists only while a fact is shown; disposing it stops listening.
        /// </summary>
        private IDisposable _inputSubscription;
        /// <summary>
        /// This handle comes from BringFishToTop, and disposing it restores the main fish's draw
        /// order.
        /// </summary>
        private IDisposable _fishSpeechDrawOrder;
        /// <summary>
        /// Child controllers added during initialize are set to null after removal, so each is
        /// removed once.
        /// </summary>
        private ControllerBase _collectFishRewardController;
        private ControllerBase _collectMilestoneRewardsController;
        /// <summary>
        /// This flag decides whether a tap calls the server for a gift. It is seeded from the open
        /// state and replaced by each gift response.
        /// </summary>
        private bool _nextFishGiftAvailable;

        public FishTankController(IBlitzyFortuneContext blitzyFortuneContext,
            IFishTankViewFactory fishTankViewFactory,
            IInputListener inputListener,
            IBlitzyFortuneAnimator blitzyFortuneAnimator,
            IBlitzyFortuneAnalytics blitzyFortuneAnalytics,
            ICreateControllerCommand createControllerCommand,
            IBlitzyFortuneSceneHighlighter highlighter,
            IBlitzyFortuneCommunicationService blitzyFortuneCommunicationService,
            IOverlayFactory overlayFactory,
            IRewardsManager rewardsManager,
            IRewardViewFactory rewardViewFactory,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator)
        {
            _retentionModel = blitzyFortuneContext.OpenState.RetentionModel;
            _fishTankViewFactory = fishTankViewFactory;
            _inputListener = inputListener;
            _blitzyFortuneAnimator = blitzyFortuneAnimator;
            _createControllerCommand = createControllerCommand;
            _blitzyFortuneAnalytics = blitzyFortuneAnalytics;
            _highlighter = highlighter;
            _blitzyFortuneCommunicationService = blitzyFortuneCommunicationService;
            _overlayFactory = overlayFactory;
            _rewardsManager = rewardsManager;
            _rewardViewFactory = rewardViewFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;

            var fishGiftModel = blitzyFortuneContext.OpenState.FishGift;
            // A null FishGift fails the property pattern, so no gift is offered.
            _nextFishGiftAvailable = fishGiftModel is { NextGiftAvailable: true };
        }

        /// <summary>
        /// Each of these flags checks HasRetentionUpdates first, so RetentionUpdates is read only
        /// when updates exist.
        /// </summary>
        private bool DailyFactExists => _retentionModel.HasRetentionUpdates &&
                                        _retentionModel.RetentionUpdates.HasDailyFact;

        private bool NeedUpdateFishTankSize => _retentionModel.HasRetentionUpdates &&
                                               _retentionModel.RetentionUpdates.HasFishTankProgress &&
                                               _retentionModel.RetentionUpdates.FishTankProgress
                                                   .HasFishTankSizeUpdates;

        private bool NeedCollectFishReward => _retentionModel.HasRetentionUpdates &&
                                              _retentionModel.RetentionUpdates.HasFishTankProgress &&
                                              _retentionModel.RetentionUpdates.FishTankProgress.HasFishCountUpdates;

        protected override void OnInitialize()
        {
            var fishTankState = _retentionModel.RetentionState.FishTankState;
            // While an update is pending, the tank starts from the previous values so the
            // registered animations move it to the current ones. For example, previous count 3 and
            // current 4 build two ordinary fish, and the count change animation then takes it to
            // 4.
            var size = NeedUpdateFishTankSize
                ? _retentionModel.RetentionUpdates.FishTankProgress.PreviousFishTankSize
                : fishTankState.Size;
            var fishCount = NeedCollectFishReward
                ? _retentionModel.RetentionUpdates.FishTankProgress.PreviousFishCount
                : fishTankState.FishCount;
            (_fishTankView, _mainFishView, _animationConfig) = _fishTankViewFactory.CreateFishTankViewWithMainFish(
                size, fishCount);
            // Views must exist before this call because each registered animation is taken from
            // them.
            RegisterAnimations();
            // Child controllers are placed in view placeholders, so they are added only after the
            // views exist.
            PrepareMilestoneRewardsHandlingIfNeeded();
            PrepareFishRewardHandlingIfNeeded();
        }

        protected override void OnStart()
        {
            // Each registration here is undone in OnStop, and the view is attached to the canvas
            // only after the handlers are wired.
            _highlighter.RegisterHighlightableTarget(HighlightableTargetId.FishTank, _fishTankView.Content);
            _blitzyFortuneAnimator.OpeningAnimationsPlayed += OnOpeningAnimationPlayFinished;
            _mainFishView.OnClicked += DoFishTapReaction;
            Canvas.AddChild(_fishTankView);
        }

        protected override void OnStop()
        {
            _highlighter.UnregisterHighlightableTarget(HighlightableTargetId.FishTank);
            _blitzyFortuneAnimator.OpeningAnimationsPlayed -= OnOpeningAnimationPlayFinished;
            _mainFishView.OnClicked -= DoFishTapReaction;
            // This drops any touch listener left over from a fact still on screen.
            UnSubscribeFromInput();
            Canvas.RemoveChild(_fishTankView);
        }

        protected override void OnDispose()
        {
            // The tank view is ExternallyOwned in the container, so the controller disposes it.
            _fishTankView.Dispose();
        }

        /// <summary>
        /// Reacts to a main fish tap. With no gift pending, or when the request is cancelled, it
        /// plays the small round swim. Otherwise the response decides between a reward and a fun
        /// fact, and the swim plays when it has neither.
        /// </summary>
        private async void DoFishTapReaction()
        {
            _blitzyFortuneAnalytics.SendFishClicked();
            if (_nextFishGiftAvailable)
            {
                FishGiftModel model;
                // The invisible overlay covers the view while the request runs, and leaving the
                // using block hides it, including on the early returns.
                using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
                {
                    var result = await _blitzyFortuneCommunicationService.CollectFishGiftAsync(StopToken);
                    // The controller may have died during the await, so it stops before touching
                    // any views.
                    if (IsControllerDead) {return;}
                    if (result.IsCancelled)
                    {
                        _mainFishView.PlaySmallRoundSwimState();
                        return;
                    }

                    model = result.Result;
                    // The flag is updated before anything is shown, so the next tap follows the
                    // latest response.
                    _nextFishGiftAvailable = model.NextGiftAvailable;

                    if (model.HasReward)
                    {
                        // The reward animation is awaited inside the using block, so the overlay
                        // stays up until it ends; a fun fact plays after the overlay is gone.
                        await CollectFishGiftRewardAsync(model.Reward);
                        return;
                    }
                }

                if (model.HasFunFact)
                {
                    await GetShowFactAnimation(model.FunFact, _blitzyFortuneAnalytics.SendFunFactImpression)
                        .StartActionAsync(_mainFishView.Content.GetFramePulse(), StopToken);
                    return;
                }
            }
            _mainFishView.PlaySmallRoundSwimState();
        }

        /// <summary>
        /// Claims the reward first, then builds its view asynchronously and plays the gift
        /// animation with a plain-text description. If view creation is cancelled or the controller
        /// dies meanwhile, the result goes to DisposeIfCompleted and nothing plays.
        /// </summary>
        private async System.Threading.Tasks.Task CollectFishGiftRewardAsync(RewardModel reward)
        {
            ClaimReward(reward);
            var rewardView = await _rewardViewFactory.CreateAsync(reward, StopToken);
            if (rewardView.IsCancelled || IsControllerDead)
            {
                rewardView.DisposeIfCompleted();
                return;
            }

            var description =
                _rewardDescriptionTextCreator.CreateMarketingDescriptionWithoutRewardName(reward, TextModes.Plain);
            await _mainFishView.GetGiftRewardAnimation(rewardView.Result, description)
                .StartActionAsync(_mainFishView.Content.GetFramePulse(), StopToken);
        }

        private void ClaimReward(RewardModel reward)
        {
            // The reward is looked up by its id through the rewards manager, and whatever matches
            // is claimed.
            var rewards = _rewardsManager.List(new[] { reward.Id }).ToList();
            _rewardsManager.ClaimRewards(rewards);
        }

        /// <summary>
        /// Each opening animation is registered only when its condition holds, each with its own
        /// priority value.
        /// </summary>
        private void RegisterAnimations()
        {
            if (DailyFactExists)
            {
                RegisterShowDailyFactAnimation();
            }

            if (NeedUpdateFishTankSize)
            {
                RegisterUpdateFishTankSizeAnimation();
            }

            if (_retentionModel.IsProgressLost)
            {
                RegisterProgressLostAnimation();
            }

            if (_nextFishGiftAvailable)
            {
                RegisterMainFishGlowAnimation();
            }
        }

        private void PrepareMilestoneRewardsHandlingIfNeeded()
        {
            // The jump is registered before the child controller is added, and both run after
            // RegisterAnimations.
            if (_retentionModel.NeedCollectMilestoneRewards)
            {
                RegisterFishJumpAnimationBeforeMilestoneRewardCollection();
                AddCollectMilestoneRewardsController();
            }
        }

        private void PrepareFishRewardHandlingIfNeeded()
        {
            // The jump animation, the count change and the child controller are set up together,
            // only when the fish count changed.
            if (NeedCollectFishReward)
            {
                RegisterMainFishJumpAnimationWhenFishRewardCollected();
                RegisterFishCountChangeAnimationWhenFishRewardCollected();
                AddCollectFishRewardController();
            }
        }

        private void RegisterShowDailyFactAnimation()
        {
            var factModel = _retentionModel.RetentionUpdates.DailyFact;
            _blitzyFortuneAnimator.RegisterOpeningAnimation(
                GetShowFactAnimation(factModel, _blitzyFortuneAnalytics.SendDailyFactImpression),
                BlitzyFortuneOpeningAnimationsPriority.ShowDailyFact);
        }

        private void RegisterMainFishGlowAnimation()
        {
            _blitzyFortuneAnimator.RegisterOpeningAnimation(
                _mainFishView.GetGlowAnimation(),
                BlitzyFortuneOpeningAnimationsPriority.MainFishGlowAnimation);
        }

        /// <summary>
        /// Builds a sequence that raises the main fish, then in parallel shows the fact text,
        /// starts listening for a touch and sends the impression analytics, and finally closes the
        /// speech. A touch during the show calls StopFishSpeechAction early, so the final step
        /// finds the subscription and draw order handle already cleared.
        /// </summary>
        private AbstractAction GetShowFactAnimation(FactModel fact,
            Action<IReadOnlyDictionary<string, object>> sendFactAnalyticsAction)
        {
            return new Monosyne.Actions.Sequence(
                new FuncAction(StartFishSpeechAction),
                new Parallel
                (
                    _mainFishView.GetShowFactAnimation(fact.Text),
                    new FuncAction(() => _inputSubscription = SubscribeToInput()),
                    new FuncAction(() => sendFactAnalyticsAction.Invoke(fact.ServerInstrumentationData))
                ),
                new FuncAction(StopFishSpeechAction));
        }

        private IDisposable SubscribeToInput()
        {
            // An existing subscription is disposed before a new one is made, so at most one touch
            // listener is held.
            if (_inputSubscription != null)
            {
                UnSubscribeFromInput();
            }

            // Any touch closes the speech bubble.
            return _inputListener.Register(
                InputListenerStrategy.Propagate,
                InputListenerEventType.Touch,
                StopFishSpeechAction);
        }

        private void UnSubscribeFromInput()
        {
            _inputSubscription?.Dispose();
            _inputSubscription = null;
        }

        private void StartFishSpeechAction()
        {
            _fishSpeechDrawOrder = _fishTankView.BringFishToTop();
        }

        /// <summary>
        /// This method can run twice for one fact, once from a touch and once at the end of the
        /// sequence; the null checks below make the second run skip the disposals.
        /// </summary>
        private void StopFishSpeechAction()
        {
            UnSubscribeFromInput();
            _mainFishView.HideSpeechBubble();
            RestoreMainFishDrawOrderIfNeeded();
        }

        private void RestoreMainFishDrawOrderIfNeeded()
        {
            if (_fishSpeechDrawOrder != null)
            {
                _fishSpeechDrawOrder.Dispose();
                _fishSpeechDrawOrder = null;
            }
        }

        private void AddCollectMilestoneRewardsController()
        {
            _collectMilestoneRewardsController =
                _createControllerCommand
                    .CreateAndAddController<CollectMilestoneRewardsController>(this,
                        viewContext: ViewContext,
                        canvas: _mainFishView.CollectMilestoneRewardsViewPlaceholder);
        }

        private void AddCollectFishRewardController()
        {
            // FishCount is the current count including the main fish, and the newest ordinary fish
            // is last, so its index is count minus 2. For example, a count of 4 means ordinary
            // fish at indices 0 to 2, and the destination is 2.
            var fishDestinationIndex =
                _retentionModel.RetentionState.FishTankState.FishCount - 1 - 1; // last fish is main fish, -1 for index 
            var parameters = new CollectFishRewardController.Parameters(
                _fishTankView.GetOrdinaryFishPlaceholder(fishDestinationIndex),
                _mainFishView.GetJumpDuration(_retentionModel.RetentionState.FishTankState.Size),
                _animationConfig);
            _collectFishRewardController =
                _createControllerCommand
                    .CreateAndAddController<CollectFishRewardController, CollectFishRewardController.Parameters>(this,
                        parameters: parameters,
                        viewContext: ViewContext,
                        canvas: _fishTankView.CollectFishRewardPlaceholder);
        }

        private void RegisterUpdateFishTankSizeAnimation()
        {
            var fishTankProgressUpdates = _retentionModel.RetentionUpdates.FishTankProgress;
            _blitzyFortuneAnimator.RegisterOpeningAnimation(
                _fishTankView.GetSizeChangeAnimation(fishTankProgressUpdates.PreviousFishTankSize,
                    fishTankProgressUpdates.CurrentFishTankSize),
                BlitzyFortuneOpeningAnimationsPriority.FishTankSizeChangeAnimation);
        }

        private void RegisterProgressLostAnimation()
        {
            // A lost progress only registers the sad animation, at the fallback priority.
            _blitzyFortuneAnimator.RegisterOpeningAnimation(_mainFishView.GetSadAnimation(),
                BlitzyFortuneOpeningAnimationsPriority.FallbackAnimation);
        }

        /// <summary>
        /// The jump is split into a start action and a wait-for-end action, registered at two
        /// priorities so other opening animations can run between them. The fish count change below
        /// uses the same two priorities.
        /// </summary>
        private void RegisterMainFishJumpAnimationWhenFishRewardCollected()
        {
            var mainFishJumpAnimationSet =
                _mainFishView.GetJumpAnimationStartAndWaitSet(_retentionModel.RetentionState.FishTankState.Size);
            var mainFishJumpAnimationStart = mainFishJumpAnimationSet.Item1;
            var mainFishJumpAnimationWaitEnd = mainFishJumpAnimationSet.Item2;

            _blitzyFortuneAnimator.RegisterOpeningAnimation(mainFishJumpAnimationStart,
                BlitzyFortuneOpeningAnimationsPriority.HideRegularWheelAnimation);
            _blitzyFortuneAnimator.RegisterOpeningAnimation(mainFishJumpAnimationWaitEnd,
                BlitzyFortuneOpeningAnimationsPriority.ShowFinalMilestoneWheelAnimation);
        }

        /// <summary>
        /// The tank was built with the previous count, so this animation takes it to the current
        /// count, split into start and wait parts like the jump.
        /// </summary>
        private void RegisterFishCountChangeAnimationWhenFishRewardCollected()
        {
            var newFishCount = _retentionModel.RetentionUpdates.FishTankProgress.CurrentFishCount;
            var changeFishCountAnimationSet = _fishTankView.GetFishCountChangeAnimation(newFishCount);
            var changeFishCountAnimationStart = changeFishCountAnimationSet.Item1;
            var changeFishCountAnimationWaitEnd = changeFishCountAnimationSet.Item2;

            _blitzyFortuneAnimator.RegisterOpeningAnimation(changeFishCountAnimationStart,
                BlitzyFortuneOpeningAnimationsPriority.HideRegularWheelAnimation);
            _blitzyFortuneAnimator.RegisterOpeningAnimation(changeFishCountAnimationWaitEnd,
                BlitzyFortuneOpeningAnimationsPriority.ShowFinalMilestoneWheelAnimation);
        }

        private void RegisterFishJumpAnimationBeforeMilestoneRewardCollection()
        {
            _blitzyFortuneAnimator.RegisterOpeningAnimation(
                _mainFishView.GetJumpAnimation(_retentionModel.RetentionState.FishTankState.Size),
                BlitzyFortuneOpeningAnimationsPriority.MainFishNotFinalMilestoneAnimation);
        }

        /// <summary>
        /// Child reward controllers live only through the opening animations, and clearing each
        /// field keeps a later call from removing them again.
        /// </summary>
        private void OnOpeningAnimationPlayFinished()
        {
            if (_collectMilestoneRewardsController != null)
            {
                RemoveController(_collectMilestoneRewardsController);
                _collectMilestoneRewardsController = null;
            }

            if (_collectFishRewardController != null)
            {
                RemoveController(_collectFishRewardController);
                _collectFishRewardController = null;
            }
        }
    }
}
