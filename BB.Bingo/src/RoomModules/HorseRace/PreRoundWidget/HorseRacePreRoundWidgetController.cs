/*
 * Drives the horse race pre-round widget, a view that can be collapsed or expanded, and its
 * companion views for the duration of a room session. OnStart subscribes to room events, builds
 * the widget through the views factory, attaches it to the Canvas and adds an extra view above the
 * card-selection rack. It then starts the race countdown, the reward rotations and a frame-driven
 * animation of the bot's progress through the user's current milestone. Mode switches, clicks,
 * card purchases, end-of-round flows and timer expiry then update the same widget. The constructor
 * reads tier, milestone and finish state once. OnStop undoes the subscriptions and tears the views
 * down in reverse.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomModules.HorseRace;
using BB.Bingo.RoomModules.HorseRace.Bff;
using BB.Bingo.RoomModules.HorseRace.Common;
using BB.Bingo.RoomModules.HorseRace.Common.Communication.Analytics;
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Controllers;
using BB.Features.Common.Extension;
using BB.Features.Models.Rewards;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.Controls;
using BB.Utils;
using Core.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget
{
    /// <summary>
    /// Every handler and async continuation reaches the view through _widget. Handlers that can run
    /// after HideWidget check IsWidgetActive or IsControllerDead first, because _widget is null
    /// from then on.
    /// </summary>
    internal class HorseRacePreRoundWidgetController : ControllerBase
    {
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IHorseRaceAnalytics _horseRaceAnalytics;
        private readonly IHorseRaceInfoProvider _infoProvider;
        private readonly IHorseRaceViewsFactory _horseRaceViewsFactory;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IHorseRaceAnimator _horseRaceAnimator;
        private readonly IHorseRaceSetupTierRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly HorseRaceConfig _config;
        private readonly HorseRaceGameModel _gameModel;
        private readonly HorseRaceTierModel _currentTier;
        private readonly HorseRaceMilestoneModel _currentMilestone;
        private readonly IBingoRoomLayoutView _bingoRoomLayout;
        /// <summary>
        /// Starts as a completed task so that the IsCompleted check in
        /// OnPurchaseBundlesModeSwitched reads "no mask animation running" before any fly animation
        /// has begun.
        /// </summary>
        private Task _changeUserMaskAnimationTask = Task.CompletedTask;
        private IHorseRacePreRoundWidgetView _widget;
        private CancellationTokenSource _botProgressAnimationTokenSource;
        /// <summary>
        /// The last mode index the widget was told about. OnPurchaseBundlesModeSwitched compares
        /// against it to tell increases from decreases and to drop repeated notifications.
        /// </summary>
        private int _currentModeIndex;
        /// <summary>
        /// Tracks whether the bot icon is visible on the milestone component, so the per-frame
        /// progress callback calls ShowBotIcon and HideBotIcon only on a change.
        /// </summary>
        private bool _botIconShown;
        private Countdown _raceTimerCountdown;
        /// <summary>
        /// True once the tier's end time has passed. It is set here at construction or by
        /// OnTimerStopped. It switches rewards, texts and tooltips from first-place to second-place
        /// values.
        /// </summary>
        private bool _raceFinished;
        /// <summary>
        /// A deferred request to show the bot tooltip. It is set when a trigger fires but the
        /// tooltip can't be shown yet, and it is one of the conditions of ShowTooltipAllowed.
        /// </summary>
        private bool _showTooltipRequired;
        /// <summary>
        /// Remembers a purchase that happened before the widget existed, so TryShowWidgetAsync can
        /// still disable the maximize button.
        /// </summary>
        private bool _cardsBought;
        private IHorseRaceBffOverCardSelectionView _bffOverCardSelectionView;
        private IHorseRacePreRoundUserParticipantMaskFlyItemView _userParticipantMaskFlyItemView;
        private CancellationTokenSource _userParticipantFlyMaskAnimationTokenSource;
        private IHorseRacePreRoundTierRewardsTooltipView _tierRewardsTooltipView;
        private CancellationTokenSource _showTierRewardsTooltipTokenSource;

        public HorseRacePreRoundWidgetController(
            IBffModuleInfoProvider bffModuleInfoProvider,
            IHorseRaceAnalytics horseRaceAnalytics,
            IHorseRaceInfoProvider infoProvider,
            IHorseRaceViewsFactory horseRaceViewsFactory,
            BingoEventAggregator eventAggregator,
            IHorseRaceAnimator horseRaceAnimator,
            IHorseRaceSetupTierRewardsComponentCommand setupRewardsComponentCommand,
            IBingoRoomLayoutView bingoRoomLayout)
        {
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _horseRaceAnalytics = horseRaceAnalytics;
            _infoProvider = infoProvider;
            _horseRaceViewsFactory = horseRaceViewsFactory;
            _eventAggregator = eventAggregator;
            _horseRaceAnimator = horseRaceAnimator;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _bingoRoomLayout = bingoRoomLayout;

            // Tier, milestone and finish state are captured once here from the current progress.
            // The bot animation, the tooltips and the reward texts all measure against these
            // snapshots, not against later progress updates.
            _config = infoProvider.Config;
            _gameModel = _infoProvider.GameModel;
            _currentTier = _gameModel.TiersCurrent[_gameModel.ProgressCurrent.Tier];
            _currentMilestone = _currentTier.GetMilestone(_gameModel.ProgressCurrent.BalancedProgress);
            // A race whose end time has already passed when the controller is built starts in the
            // finished, second-place state.
            _raceFinished = _gameModel.ProgressCurrent.TimeEnd.TimeLeft() == TimeSpan.Zero;
        }

        public override bool HasFastInitialization => true;

        private bool IsWidgetActive => _widget != null;
        private bool ShowTooltipAllowed => _config.ShowBcsTooltip && _showTooltipRequired && !_raceFinished;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// The first time this runs, _showTooltipRequired is still false, so ShowTooltipAllowed is
        /// false and the tooltip is only queued. It can then be shown by a later
        /// OnEndRoundSummaryFlowCompleted, or on a later start, if the flag is still set.
        /// </summary>
        protected override async void OnStart()
        {
            // The subscriptions come before the slow widget creation. A purchase or end-of-round
            // event during creation is therefore recorded in the flags, not lost.
            _eventAggregator.Room.EndRoundFlowCompleted.Subscribe(OnEndRoundSummaryFlowCompleted);
            _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);

            await TryShowWidgetAsync();
            // Creation may have been cancelled by StopToken, or the controller may have died while
            // awaiting. In either case nothing below may touch _widget.
            if (IsControllerDead || !IsWidgetActive)
            {
                return;
            }

            if (ShowTooltipAllowed)
            {
                _showTooltipRequired = false;
                ShowBotProgressTooltip();
            }
            else
            {
                _showTooltipRequired = true;
            }

            // Starts the collapsed-view bot animation only after the widget and its timer are
            // fully set up.
            StartBotMilestoneProgressUpdate();
        }

        /// <summary>
        /// Handlers are removed before HideWidget, so no room event can reach a widget that is
        /// being removed.
        /// </summary>
        protected override void OnStop()
        {
            _eventAggregator.Room.EndRoundFlowCompleted.Unsubscribe(OnEndRoundSummaryFlowCompleted);
            _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);

            if (IsWidgetActive)
            {
                HideWidget();
            }
        }

        protected override void OnDispose()
        {
            _showTierRewardsTooltipTokenSource.DisposeIfNotNull();
        }

        private async Task TryShowWidgetAsync()
        {
            // StopToken is passed, so the creation is cancelled when the controller stops. A
            // cancelled result leaves _widget null and IsWidgetActive false.
            var result = await _horseRaceViewsFactory.CreatePreRoundWidgetViewAsync(_infoProvider.GameModel, _infoProvider.Config, StopToken);
            if (result.IsCancelled)
            {
                return;
            }

            _widget = result.Result;
            // Catches purchases that arrived while the view was still being created.
            if (_cardsBought)
            {
                _widget.DisableMaximizeButton();
            }

            // Seeds _currentModeIndex from the provider, so the first PurchaseBundlesModeSwitched
            // is compared against the real current mode.
            _currentModeIndex = _bffModuleInfoProvider.GetCurrentModeIndex();
            _widget.MilestoneProgressComponent.SetUserBffMode(_currentModeIndex);
            _widget.Clicked += OnWidgetClicked;
            Canvas.AddChild(_widget);

            await AddBffOverCardSelectionViewAsync();
            if (IsControllerDead)
            {
                return;
            }

            // Subscribed only after the over-card-selection view exists, because increases in mode
            // fly a mask from that view into the widget.
            _eventAggregator.Room.PurchaseBundlesModeSwitched.Subscribe(OnPurchaseBundlesModeSwitched);

            await ActivateTimerWidgetAsync();
        }

        /// <summary>
        /// Undoes TryShowWidgetAsync in reverse. It clears _widget last, and that is what turns
        /// IsWidgetActive false for every pending handler.
        /// </summary>
        private void HideWidget()
        {
            _widget.Clicked -= OnWidgetClicked;
            _eventAggregator.Room.PurchaseBundlesModeSwitched.Unsubscribe(OnPurchaseBundlesModeSwitched);

            RemoveBffOverCardSelectionView();

            DeactivateTimer();

            Canvas.RemoveChild(_widget);
            _widget = null;
        }

        /// <summary>
        /// The handler is async void, so a second mode switch can arrive while the fly animation of
        /// the first is still awaited. The check on _changeUserMaskAnimationTask below handles that
        /// overlap.
        /// </summary>
        private async void OnPurchaseBundlesModeSwitched(int modeIndex)
        {
            if (!IsWidgetActive || _currentModeIndex == modeIndex)
            {
                return;
            }

            _widget.SetMaximizedContentBffMode(modeIndex);

            // A mask flight is still in the air. It is cancelled and the mode indicator is snapped
            // to its static state before the new change is shown.
            if (!_changeUserMaskAnimationTask.IsCompleted)
            {
                InterruptUserParticipantFlyMaskAnimation();
                _widget.MilestoneProgressComponent.SetUserBffModeStatic();
            }

            // For example, switching from mode 1 to mode 2 sets increased to true and plays the
            // fly animation. Switching from 2 to 0 takes the else branch and shows the decrease at
            // once.
            var increased = modeIndex > _currentModeIndex;
            _currentModeIndex = modeIndex;

            if (increased && _bffOverCardSelectionView != null)
            {
                await ShowUserParticipantMaskFlyAnimationAsync();
            }
            else
            {
                _widget.MilestoneProgressComponent.ShowUserBffModeDecreased();
                _widget.MilestoneProgressComponent.SetUserBffMode(modeIndex);
            }
        }

        /// <summary>
        /// Toggles between the two states. Expanding cancels any mask flight and starts the bot
        /// animation of the expanded view. Collapsing cancels that bot animation and stops
        /// listening for tier reward clicks.
        /// </summary>
        private async void OnWidgetClicked()
        {
            if (_widget.Collapsed)
            {
                InterruptUserParticipantFlyMaskAnimation();

                // Not awaited: the bot progress animation runs alongside the expand animation and
                // keeps going until cancelled.
                UpdateMaximizedBotProgress();
                _horseRaceAnalytics.SendPreRoundWidgetMaximized();
                await _widget.UncollapseAsync();

                // The controller may have stopped during the expand animation. The milestone
                // component is left alone in that case.
                if (StopToken.IsCancellationRequested)
                {
                    return;
                }

                _widget.MilestoneProgressComponent.SetUserBffModeStatic();
                _widget.MilestoneProgressComponent.SetUserBffMode(_currentModeIndex);

                if (_config.ShowMilestoneTooltip)
                {
                    // Unsubscribed in the collapse branch. Subscribing only while expanded keeps
                    // tier reward taps inactive in the collapsed widget.
                    _widget.TierRewardComponentClicked += OnTierRewardComponentClicked;
                }
                
            }
            else
            {
                // Cancelling the token ends the awaited SetProgressAnimatedAsync in
                // UpdateMaximizedBotProgress. Its token check then stops the chain of recursive
                // calls.
                if (_botProgressAnimationTokenSource != null)
                {
                    _botProgressAnimationTokenSource.Cancel();
                    _botProgressAnimationTokenSource.Dispose();
                    _botProgressAnimationTokenSource = null;
                }

                _widget.TierRewardComponentClicked -= OnTierRewardComponentClicked;

                await _widget.CollapseAsync();
            }
        }

        /// <summary>
        /// The rewards are capped by TierMaxRewardsAmount through HorseRaceUtils. When nothing is
        /// left to display, no tooltip is opened.
        /// </summary>
        private void OnTierRewardComponentClicked(int tierNumber)
        {
            var tierRewardsToDisplay = HorseRaceUtils.GetTierExtraRewardsToDispay(_config.TierMaxRewardsAmount, GetTierAdditionalRewards(tierNumber));

            if (tierRewardsToDisplay.Length != 0)
            {
                ShowTierRewardsTooltip(tierNumber, tierRewardsToDisplay);
            }
        }

        /// <summary>
        /// The tier's state relative to the current tier chooses the list. The active tier gives
        /// second-place rewards once the race is over and first-place rewards before. A locked tier
        /// gives its own first-place rewards. Any other state returns an empty array, so no tooltip
        /// is shown.
        /// </summary>
        private IReadOnlyList<RewardModel> GetTierAdditionalRewards(int tierNumber)
        {
            var tierState = HorseRaceUtils.GetTierState(tierNumber, _currentTier.Number);
            IReadOnlyList<RewardModel> tierRewards = Array.Empty<RewardModel>();
            switch (tierState)
            {
                case HorseRaceTierState.Active:
                    tierRewards = _raceFinished ? _currentTier.SecondPlaceAdditionalRewards : _currentTier.FirstPlaceAdditionalRewards;
                    break;

                case HorseRaceTierState.Locked:
                    tierRewards = _gameModel.TiersCurrent[tierNumber].FirstPlaceAdditionalRewards;
                    break;
            }

            return tierRewards;
        }

        /// <summary>
        /// A single tooltip view is reused for all tiers and is owned by the widget. The view is
        /// created on first use. When a different tier is tapped, new reward views are added to it.
        /// Tapping the same tier again only repositions it.
        /// </summary>
        private async void ShowTierRewardsTooltip(int tierNumber, RewardModel[] rewardsToShow)
        {
            // A new tap cancels a creation still in flight from an earlier tap. The linked source
            // also ends it when the controller stops.
            _showTierRewardsTooltipTokenSource?.Cancel();
            _showTierRewardsTooltipTokenSource.DisposeIfNotNull();
            _showTierRewardsTooltipTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);

            if (_tierRewardsTooltipView == null)
            {
                var viewResult = await _horseRaceViewsFactory.CreatePreRoundTierRewardsTooltipViewAsync(rewardsToShow, _showTierRewardsTooltipTokenSource.Token);
                if (viewResult.IsCancelled)
                {
                    return;
                }

                _tierRewardsTooltipView = viewResult.Result;
                // The widget takes ownership of the tooltip view, which ties the tooltip's
                // lifetime to the widget.
                _widget.AddOwnership(_tierRewardsTooltipView);
            }
            else if (_tierRewardsTooltipView.TierNumber != tierNumber)
            {
                var rewardViewsResult = await _horseRaceViewsFactory.CreatePreRoundTierTooltipRewardsAsync(rewardsToShow, _showTierRewardsTooltipTokenSource.Token);
                if (rewardViewsResult.IsCancelled)
                {
                    return;
                }

                _tierRewardsTooltipView.AddRewardViews(rewardViewsResult.Result.Views);
            }

            // TierNumber is updated only after the awaits succeed. A cancelled load therefore
            // keeps the old tier number, and the next tap on the new tier retries the load.
            _tierRewardsTooltipView.TierNumber = tierNumber;
            _tierRewardsTooltipView.ShowInRelativePosition(_widget.GetTierRewardComponent(tierNumber).TooltipPlaceholder, Vector2D.Zero);
        }

        /// <summary>
        /// Cancelling also triggers the callback registered in
        /// ShowUserParticipantMaskFlyAnimationAsync, which detaches OnChangeModeRequired.
        /// </summary>
        private void InterruptUserParticipantFlyMaskAnimation()
        {
            if (_userParticipantFlyMaskAnimationTokenSource != null)
            {
                _userParticipantFlyMaskAnimationTokenSource.Cancel();
                _userParticipantFlyMaskAnimationTokenSource.Dispose();
                _userParticipantFlyMaskAnimationTokenSource = null;
            }
        }

        /// <summary>
        /// The view is attached to placeholder 0 of the purchase bundles layout. If creation was
        /// cancelled or the controller died meanwhile, the result goes to DisposeIfCompleted and is
        /// not attached.
        /// </summary>
        private async Task AddBffOverCardSelectionViewAsync()
        {
            var viewResult = await _horseRaceViewsFactory.CreateBffOverCardSelectionViewAsync(StopToken);
            if (viewResult.IsCancelled || IsControllerDead)
            {
                viewResult.DisposeIfCompleted();
                return;
            }

            _bffOverCardSelectionView = viewResult.Result;
            _bingoRoomLayout.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder(0).AddChild(_bffOverCardSelectionView);
        }

        private void RemoveBffOverCardSelectionView()
        {
            if (_bffOverCardSelectionView != null)
            {
                _bffOverCardSelectionView.RemoveFromParent();
                _bffOverCardSelectionView = null;
            }
        }

        /// <summary>
        /// The mask view flies from the over-card-selection view to the widget. Partway through,
        /// the milestone component raises ChangeModeRequired, and only then does the mode indicator
        /// switch to the new index.
        /// </summary>
        private async Task ShowUserParticipantMaskFlyAnimationAsync()
        {
            // A new source is made for each flight, linked to StopToken.
            // InterruptUserParticipantFlyMaskAnimation and controller stop can both cancel it.
            _userParticipantFlyMaskAnimationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            var result = await _horseRaceViewsFactory.CreatePreRoundUserParticipantMaskFlyItemViewAsync(_currentModeIndex, _userParticipantFlyMaskAnimationTokenSource.Token);
            if (result.IsCancelled)
            {
                return;
            }

            _widget.MilestoneProgressComponent.ChangeModeRequired += OnChangeModeRequired;
            // The handler is removed by OnChangeModeRequired itself or by cancellation, so a
            // cancelled flight leaves no stale subscription behind.
            _userParticipantFlyMaskAnimationTokenSource.Token.Register(() => _widget.MilestoneProgressComponent.ChangeModeRequired -= OnChangeModeRequired);

            // The using block disposes the fly item view once the animation task finishes.
            using (_userParticipantMaskFlyItemView = result.Result)
            {
                _widget.MilestoneProgressComponent.ShowUserBffModeIncreased();
                // Stored in the field so that OnPurchaseBundlesModeSwitched can see that a flight
                // is still running.
                _changeUserMaskAnimationTask = _horseRaceAnimator.FlyPreRoundParticipantMaskAsync(
                    _userParticipantMaskFlyItemView,
                    _bffOverCardSelectionView,
                    _widget,
                    Canvas.GetFramePulse(),
                    _userParticipantFlyMaskAnimationTokenSource.Token);
                await _changeUserMaskAnimationTask;
            }
        }

        /// <summary>
        /// A one-shot handler. It applies the latest _currentModeIndex, not the index at the start
        /// of the flight, and then detaches itself.
        /// </summary>
        private void OnChangeModeRequired()
        {
            _widget.MilestoneProgressComponent.SetUserBffMode(_currentModeIndex);
            _widget.MilestoneProgressComponent.ChangeModeRequired -= OnChangeModeRequired;
        }

        /// <summary>
        /// Called when the bot reaches the finish milestone. The current tier's reward component
        /// then shows second-place credits and extras, since the user can now only take second
        /// place.
        /// </summary>
        private async void UpdateMaximizedContentRewards()
        {
            if (IsWidgetActive)
            {
                var rewardComponent = _widget.GetTierRewardComponent(_currentTier.Number);
                rewardComponent.SetCreditsRewardValue(_currentTier.SecondPlaceCreditsReward.Amount.ToCommaSeparatedString());
                await _setupRewardsComponentCommand.ExecuteAsync(rewardComponent.RewardsComponent, _currentTier.SecondPlaceAdditionalRewards, StopToken);
            }
        }

        /// <summary>
        /// Bot progress in the expanded view is measured in seconds of tier time. Each call
        /// animates from the elapsed seconds to the end of the bot's current milestone interval,
        /// then calls itself for the next interval, until the finish milestone or cancellation.
        /// </summary>
        private async void UpdateMaximizedBotProgress()
        {
            var gameModel = _infoProvider.GameModel;

            var tierNumber = gameModel.ProgressCurrent.Tier;
            var tier = gameModel.TiersCurrent[tierNumber];

            var tierDuration = tier.TimeS;
            var tierRemainingTime = gameModel.ProgressCurrent.TimeEnd.TimeLeft();

            if (tierRemainingTime > TimeSpan.Zero)
            {
                // Example: TimeS 600 and 450 s left give 150 played seconds. With Size 1000,
                // botBalancedProgress is 1000 * 150 / 600 = 250. With 4 milestones the interval is
                // 150 s. If GetMilestone returns milestone number 2, finishTime is ceil(2 * 150) =
                // 300, and the animation runs 150 s, that is 150000 ms.
                var tierPlayedSeconds = (int)(tierDuration - tierRemainingTime.TotalSeconds);
                var botBalancedProgress = tier.Size * tierPlayedSeconds / tierDuration;
                var botMilestone = tier.GetMilestone(botBalancedProgress);
                var milestoneInterval = 1f * tier.TimeS / tier.Milestones.Count;
                var finishTime = (int)Math.Ceiling(botMilestone.Number * milestoneInterval);
                var remainingTimeToInterval = finishTime - tierPlayedSeconds;

                _widget.MaximizedBotParticipantComponent.SetPuddleEffect(botMilestone.Puddle);
                _widget.MaximizedBotParticipantComponent.SetProgressStatic(tierPlayedSeconds);
                // A new linked source is created on every recursive step. Collapsing the widget
                // cancels the current one through this field.
                _botProgressAnimationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
                var token = _botProgressAnimationTokenSource.Token;
                await _widget.MaximizedBotParticipantComponent.SetProgressAnimatedAsync(finishTime, remainingTimeToInterval * 1000, token);

                // A cancelled animation (collapse or stop) neither continues the chain nor touches
                // the rewards.
                if (!token.IsCancellationRequested)
                {
                    if (botMilestone.Type == HorseRaceMilestoneType.Finish)
                    {
                        UpdateMaximizedContentRewards();
                        await _widget.MaximizedBotParticipantComponent.SetStateFinishRunAsync();
                    }
                    else
                    {
                        UpdateMaximizedBotProgress();
                    }
                }
            }
            else
            {
                // The tier time is used up, so the bot is drawn at full duration in its finished
                // state, with no animation.
                _widget.MaximizedBotParticipantComponent.SetProgressStatic(tierDuration);
                _widget.MaximizedBotParticipantComponent.SetStateFinished();
            }
        }

        /// <summary>
        /// Shows the bot tooltip at the end of each round when allowed. Otherwise it sets the
        /// deferred flag, which OnStart checks.
        /// </summary>
        private void OnEndRoundSummaryFlowCompleted()
        {
            if (IsWidgetActive && ShowTooltipAllowed)
            {
                ShowBotProgressTooltip();
            }
            else
            {
                _showTooltipRequired = true;
            }
        }

        /// <summary>
        /// The widget may not exist yet. The flag makes TryShowWidgetAsync apply the same
        /// restriction after creation.
        /// </summary>
        private void OnCardsBuying(int _)
        {
            _cardsBought = true;
            if (IsWidgetActive)
            {
                _widget.DisableMaximizeButton();
            }
        }

        /// <summary>
        /// Interpolates the bot's balanced progress from its current value up to the tier size over
        /// the remaining tier milliseconds, one value per frame. When the interpolation ends, the
        /// continuation hides the icon. Because it is passed StopToken, it does not run once the
        /// controller stops.
        /// </summary>
        private void StartBotMilestoneProgressUpdate()
        {
            var tierRemainingTime = _gameModel.ProgressCurrent.TimeEnd.TimeLeft();
            var botBalancedProgress = _currentTier.CalculateBotBalancedProgress(tierRemainingTime);
            // The starting visibility is set to match the bot's current position. Without it, the
            // first frame could skip or repeat a ShowBotIcon call.
            _botIconShown = _currentTier.IsParticipantOnMilestone(botBalancedProgress, _currentMilestone);
            new InterpolateIntervalAction<int>()
                .WithParameters((float)(int)tierRemainingTime.TotalMilliseconds, botBalancedProgress, _currentTier.Size, MathHelper.LinearIntInterpolationDelegate)
                .WithAction(OnBotProgressValueChanged)
                .StartActionAsync(Canvas.GetFramePulse(), StopToken)
                .ContinueWith(
                    _ => _widget.MilestoneProgressComponent.HideBotIcon(),
                    StopToken);
        }

        /// <summary>
        /// Only the current milestone is drawn, so progress is converted to an offset from that
        /// milestone's start. Example: BalancedPosition 500 and MilestoneBalancedSize 250 put the
        /// start at 250, and a bot at 300 is drawn at 50.
        /// </summary>
        private void OnBotProgressValueChanged(int botCurrentProgress)
        {
            if (_currentTier.IsParticipantOnMilestone(botCurrentProgress, _currentMilestone))
            {
                if (!_botIconShown)
                {
                    _widget.MilestoneProgressComponent.ShowBotIcon();
                    _botIconShown = true;
                }

                var currentMilestoneStartProgress = _currentMilestone.BalancedPosition - _currentTier.MilestoneBalancedSize;
                var relativeBotProgress = botCurrentProgress - currentMilestoneStartProgress;
                _widget.MilestoneProgressComponent.SetBotProgress(relativeBotProgress);
            }
            else if (_botIconShown)
            {
                _widget.MilestoneProgressComponent.HideBotIcon();
                _botIconShown = false;
            }
        }

        /// <summary>
        /// Both positions are turned into a time gap. When the gap is shorter than
        /// UserAndBotIntervalTooltipNotShowMs, no tooltip is shown. When the bot shares the user's
        /// milestone, the small tooltip is chosen; otherwise the big one is.
        /// </summary>
        private void ShowBotProgressTooltip()
        {
            var tierRemainingTime = _gameModel.ProgressCurrent.TimeEnd.TimeLeft();
            var botBalancedProgress = _currentTier.CalculateBotBalancedProgress(tierRemainingTime);
            var userBalancedProgress = _gameModel.ProgressCurrent.BalancedProgress;
            if (CalculateIntervalBetweenUserAndBotMs(userBalancedProgress, botBalancedProgress) < _config.UserAndBotIntervalTooltipNotShowMs)
            {
                return;
            }

            var isBotWinning = botBalancedProgress > userBalancedProgress;

            if (_currentTier.IsParticipantOnMilestone(botBalancedProgress, _currentMilestone))
            {
                ShowBotSmallTooltip(isBotWinning);
            }
            else
            {
                ShowBotBigTooltip(isBotWinning);
            }
        }

        /// <summary>
        /// Converts a gap in balanced progress into tier milliseconds. Example: user 400, bot 250,
        /// TimeS 600 and Size 1000 give 150 * 600000 / 1000 = 90000 ms.
        /// </summary>
        private double CalculateIntervalBetweenUserAndBotMs(int userBalancedProgress, int botBalancedProgress)
        {
            return Math.Abs(userBalancedProgress - botBalancedProgress) * TimeSpan.FromSeconds(_currentTier.TimeS).TotalMilliseconds / _currentTier.Size;
        }

        private void ShowBotSmallTooltip(bool isBotWinning)
        {
            var tooltipText = isBotWinning
                ? HorseRaceUtils.GetRandomText(_config.BotParticipantWinBcsTooltipTexts)
                : HorseRaceUtils.GetRandomText(_config.BotParticipantLoseBcsTooltipTexts);
            _widget.TooltipsComponent.ShowBotSmallTooltipWithText(tooltipText);
        }

        private void ShowBotBigTooltip(bool isBotWinning)
        {
            if (isBotWinning)
            {
                var botWinningTooltipText = HorseRaceUtils.GetRandomText(_config.BotParticipantWinBcsTooltipTexts);
                _widget.TooltipsComponent.ShowBotWinningBigTooltipWithText(botWinningTooltipText);
            }
            else
            {
                var botLosingTooltipText = HorseRaceUtils.GetRandomText(_config.BotParticipantLoseBcsTooltipTexts);
                _widget.TooltipsComponent.ShowBotLosingBigTooltipWithText(botLosingTooltipText);
            }
        }

        /// <summary>
        /// The countdown is always started. The reward rotation starts here only while time
        /// remains, and OnTimerStopped starts it after expiry.
        /// </summary>
        private async Task ActivateTimerWidgetAsync()
        {
            ActivateTimer();
            if (_gameModel.ProgressCurrent.TimeEnd.TimeLeft() > TimeSpan.Zero)
            {
                await StartTimerWidgetsRotationAsync();
            }
        }

        /// <summary>
        /// The countdown counts toward the tier's end time and reports through OnTimerUpdated and
        /// OnTimerStopped. DeactivateTimer detaches both.
        /// </summary>
        private void ActivateTimer()
        {
            _raceTimerCountdown = new Countdown(Canvas.GetFramePulse(), 1000, 1000);
            _raceTimerCountdown.Stopped += OnTimerStopped;
            _raceTimerCountdown.Updated += OnTimerUpdated;
            _raceTimerCountdown.Start(_gameModel.ProgressCurrent.TimeEnd);
        }

        private void DeactivateTimer()
        {
            if (_raceTimerCountdown != null)
            {
                _raceTimerCountdown.Stopped -= OnTimerStopped;
                _raceTimerCountdown.Updated -= OnTimerUpdated;
                _raceTimerCountdown.Dispose();
                _raceTimerCountdown = null;
            }
        }

        private void OnTimerUpdated(TimeSpan remainingTime)
        {
            SetTimersText(remainingTime);
        }

        /// <summary>
        /// When the race ends, _raceFinished flips before the rotations restart. Both timer
        /// components then rebuild with second-place texts and rewards.
        /// </summary>
        private async void OnTimerStopped(TimeSpan _)
        {
            // The countdown is detached and disposed first, so it raises no further events into
            // the finished state.
            DeactivateTimer();
            _raceFinished = true;
            _widget.MinimizedTimerComponent.StopTimerRotation();
            _widget.MaximizedTimerComponent.StopTimerRotation();
            await StartTimerWidgetsRotationAsync();
        }

        private void SetTimersText(TimeSpan remainingTime)
        {
            var remainingTimeText = TimeFormatter.ToMajorAndMinorDescriptionString(remainingTime);
            _widget.MinimizedTimerComponent.SetTimerText(remainingTimeText);
            _widget.MaximizedTimerComponent.SetTimerText(remainingTimeText);
        }

        /// <summary>
        /// The two timer components are set up together, and the task completes when both are done.
        /// </summary>
        private Task StartTimerWidgetsRotationAsync()
        {
            return Task.WhenAll(StartMinimizedTimerWidgetRotationAsync(), StartMaximizedTimerWidgetRotationAsync());
        }

        /// <summary>
        /// The minimized timer shows first-place rewards while the race runs and second-place
        /// rewards after it. The rewards are loaded before the rotation starts, which is told
        /// whether some extras don't fit in one rotation.
        /// </summary>
        private async Task StartMinimizedTimerWidgetRotationAsync()
        {
            var minimizedTimer = _widget.MinimizedTimerComponent;
            minimizedTimer.SetFinishRaceText(_raceFinished);
            minimizedTimer.SetFinishRaceMainRewardAmount(_raceFinished
                ? _currentTier.SecondPlaceCreditsReward.Amount.ToCommaSeparatedString()
                : _currentTier.FirstPlaceCreditsReward.Amount.ToCommaSeparatedString());

            var additionalRewards = _raceFinished ? _currentTier.SecondPlaceAdditionalRewards : _currentTier.FirstPlaceAdditionalRewards;
            if (additionalRewards.Any())
            {
                await _setupRewardsComponentCommand.ExecuteAsync(minimizedTimer.RewardsComponent, minimizedTimer.ExtraRewardsComponent, additionalRewards, StopToken);
                if (IsControllerDead)
                {
                    return;
                }

                minimizedTimer.StartTimerRotationWithAdditionalRewards(_raceFinished, HasExtraRewards(additionalRewards));
            }
            else
            {
                minimizedTimer.StartTimerRotation(_raceFinished);
            }
        }

        /// <summary>
        /// Example: 5 rewards with MaxRewardsPerRotation 3 gives true. Exactly 3 gives false.
        /// </summary>
        private bool HasExtraRewards(IReadOnlyList<RewardModel> rewards)
        {
            return rewards.Count > _config.MaxRewardsPerRotation;
        }

        /// <summary>
        /// Both states set the headline credits first. The finished state then shows a static
        /// second-place panel, while the running state rotates first-place and second-place panels.
        /// </summary>
        private Task StartMaximizedTimerWidgetRotationAsync()
        {
            var maximizedTimer = _widget.MaximizedTimerComponent;
            maximizedTimer.SetFinishRaceText(_raceFinished);
            maximizedTimer.SetFinishMainRewardAmount(_raceFinished
                ? _currentTier.SecondPlaceCreditsReward.Amount.ToCommaSeparatedString()
                : _currentTier.FirstPlaceCreditsReward.Amount.ToCommaSeparatedString());

            return _raceFinished ? StartTimerWidgetRotationWithSecondPlaceRewardsAsync() : StartTimerWidgetRotationWithFirstPlaceRewardsAsync();
        }

        /// <summary>
        /// The countdown is hidden, because the race is over and only the second-place result
        /// remains to show.
        /// </summary>
        private async Task StartTimerWidgetRotationWithSecondPlaceRewardsAsync()
        {
            var maximizedTimer = _widget.MaximizedTimerComponent;
            maximizedTimer.HideTimer();
            if (_currentTier.SecondPlaceAdditionalRewards.Any())
            {
                await _setupRewardsComponentCommand.ExecuteAsync(maximizedTimer.FinishRewardsComponent,
                    maximizedTimer.FinishExtraRewardsComponent, _currentTier.SecondPlaceAdditionalRewards, StopToken);
                if (IsControllerDead)
                {
                    return;
                }

                maximizedTimer.SetTimerStaticWithAdditionalRewards(HasExtraRewards(_currentTier.SecondPlaceAdditionalRewards));
            }
            else
            {
                maximizedTimer.SetTimerStaticMainRewards();
            }
        }

        /// <summary>
        /// The three reward loads are gathered into a Flow tied to StopToken and run by flow.Run.
        /// The first-place extras go into both the Finish and FirstPlace components. The rotation
        /// starts only after all the loads complete.
        /// </summary>
        private async Task StartTimerWidgetRotationWithFirstPlaceRewardsAsync()
        {
            var maximizedTimer = _widget.MaximizedTimerComponent;
            var firstPlaceHasAdditionalRewards = _currentTier.FirstPlaceAdditionalRewards.Any();
            var secondPlaceHasAdditionalRewards = _currentTier.SecondPlaceAdditionalRewards.Any();
            var flow = new Flow(StopToken, nameof(StartTimerWidgetRotationWithFirstPlaceRewardsAsync));

            if (firstPlaceHasAdditionalRewards)
            {
                flow
                    .WithTask(() => _setupRewardsComponentCommand.ExecuteAsync(maximizedTimer.FinishRewardsComponent, maximizedTimer.FinishExtraRewardsComponent,
                        _currentTier.FirstPlaceAdditionalRewards, StopToken))
                    .WithTask(() =>_setupRewardsComponentCommand.ExecuteAsync(maximizedTimer.FirstPlaceRewardsComponent, maximizedTimer.FirstPlaceExtraRewardsComponent,
                        _currentTier.FirstPlaceAdditionalRewards, StopToken));
            }

            if (secondPlaceHasAdditionalRewards)
            {
                flow
                    .WithTask(() => _setupRewardsComponentCommand.ExecuteAsync(maximizedTimer.SecondPlaceRewardsComponent,
                        maximizedTimer.SecondPlaceExtraRewardsComponent, _currentTier.SecondPlaceAdditionalRewards, StopToken));
            }

            await flow.Run();
            // The loads may outlive the controller. The widget is not touched after it is gone.
            if (IsControllerDead)
            {
                return;
            }

            // The rotation receives both reward counts. A tier with no extras for either place
            // rotates only the main rewards.
            if ((firstPlaceHasAdditionalRewards || secondPlaceHasAdditionalRewards))
            {
                maximizedTimer.StartTimerRotationWithAdditionalRewards(
                    _currentTier.FirstPlaceAdditionalRewards.Length,
                    _currentTier.SecondPlaceAdditionalRewards.Length);
            }
            else
            {
                maximizedTimer.StartTimerRotationMainRewards();
            }
        }
    }
}
