/*
 * Drives the jackpot indicator shown under the cards. On start it waits for the first server
 * snapshot and the indicator view at the same time, shows the state for the current mode, then
 * listens for mode switches, snapshot updates, card purchases and jackpot wins. On each frame of
 * the view's pulse it reads an extrapolated value from the shared animation info provider and
 * turns it into reel models. A one-shot timer alternates the front and flipped faces. Wins are
 * queued and handled one at a time, and the flags _flipped, _maxedOut and _isAnimationInProgress
 * decide when the per-frame update may touch the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomModules.BigWinJackpot.Analytics;
using BB.Bingo.RoomModules.BigWinJackpot.Badge.Views;
using BB.Bingo.RoomModules.BigWinJackpot.Common;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Communication.Services;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator.Models;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator.Views;
using BB.Controllers;
using BB.Features.Settings;
using BB.Logging;
using BB.MonosyneExt;
using BB.UI.Controls;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.Components;
using Monosyne.Scene.V3;
using XLog;
using Flow = Core.Utils.Flow;

namespace BB.Bingo.RoomModules.BigWinJackpot.Indicator
{
    internal class BigWinJackpotIndicatorController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _layoutView;
        private readonly IBigWinJackpotUnderCardsBadgeOverlayView _underCardsOverlay;
        private readonly IBigWinJackpotOverCardsBadgeOverlayView _overCardsOverlay;

        private readonly IBigWinJackpotViewsFactory _viewsFactory;
        private readonly IBigWinJackpotInfoProvider _infoProvider;
        private readonly IBigWinJackpotCommunicationService _communicationService;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBigWinJackpotIndicatorAnimator _indicatorAnimator;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IBigWinJackpotAnalytics _analytics;

        /// <summary>
        /// Wins waiting to be handled. HandleJackpotWinAsync drains it in arrival order, and a win
        /// that arrives while the loop is running is only appended here, so no second loop starts.
        /// </summary>
        private readonly Queue<BigWinJackpotWinModel> _winModelsQueue;
        private readonly IBigWinJackpotIndicatorInfoProvider _animationInfoProvider;
        private readonly ICustomBingoSoundPlayer _soundPlayer;
        private readonly TransientSessionSettings _transientSessionSettings;
        
        /// <summary>
        /// State of the mode on display. SetState compares against it to pick a transition, and
        /// flip-backs return to it; it is null before the first show and after a hide or stop.
        /// </summary>
        private BigWinJackpotIndicatorStateModel _currentState;
        
        private IBigWinJackpotIndicatorView _indicatorView;
        private IBigWinJackpotInfoTooltip _infoTooltip;
        private BigWinJackpotIndicatorModel _model;
        /// <summary>
        /// Reels that were still spinning on the previous frame; a drop in their count between
        /// frames plays the stop sound.
        /// </summary>
        private List<ReelModel> _activeReels;
        /// <summary>
        /// Exists only while PlayResetAnimationAsync runs, so that SwitchStateAsync can cancel a
        /// win animation belonging to the mode being left.
        /// </summary>
        private CancellationTokenSource _winAnimationTokenSource;
        private Monosyne.GameTimer _flipTimer;
        
        /// <summary>
        /// True while the win queue is being handled; it also freezes per-frame value updates so
        /// the win animation alone drives the reels.
        /// </summary>
        private bool _isAnimationInProgress;
        /// <summary>
        /// Set only once the view reports a finished flip, and cleared whenever the front face is
        /// restored.
        /// </summary>
        private bool _flipped;
        /// <summary>
        /// Set when the value reached the mode's maximum; per-frame updates stop until
        /// UpdateIndicator or a win animation clears it.
        /// </summary>
        private bool _maxedOut;
        /// <summary>
        /// Truncated value captured in UpdateIndicator and passed to every per-frame reel
        /// calculation.
        /// </summary>
        private int _initialValue;
        

        public BigWinJackpotIndicatorController(
            IBingoRoomLayoutView layoutView,
            Parameters parameters,
            IBigWinJackpotViewsFactory viewsFactory,
            IBigWinJackpotInfoProvider infoProvider,
            IBigWinJackpotCommunicationService communicationService,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBigWinJackpotIndicatorAnimator indicatorAnimator,
            BingoEventAggregator eventAggregator,
            IOverlayFactory overlayFactory,
            IBigWinJackpotPathResolver pathResolver,
            Func<string, ICustomBingoSoundPlayer> soundPlayerFactory,
            IBigWinJackpotIndicatorInfoProvider animationInfoProvider,
            IBigWinJackpotAnalytics analytics,
            TransientSessionSettings transientSessionSettings)
        {
            _layoutView = layoutView;
            _underCardsOverlay = parameters.UnderCardsOverlayView;
            _overCardsOverlay = parameters.OverCardsOverlayView;

            _viewsFactory = viewsFactory;
            _infoProvider = infoProvider;
            _communicationService = communicationService;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _indicatorAnimator = indicatorAnimator;
            _eventAggregator = eventAggregator;
            _overlayFactory = overlayFactory;
            _animationInfoProvider = animationInfoProvider;
            _analytics = analytics;
            _transientSessionSettings = transientSessionSettings;

            // The sound player is bound once to the module's resolved sounds path.
            _soundPlayer = soundPlayerFactory.Invoke(pathResolver.ResolveSoundsPath());
            _winModelsQueue = new Queue<BigWinJackpotWinModel>();
            _activeReels = new List<ReelModel>();
        }
        
        public override bool HasFastInitialization => true;
        
        private bool IsIndicatorEnabled => _indicatorView != null;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// StopToken is captured once, so every await below checks the same stop signal; being
        /// async void, exceptions here reach no caller.
        /// </summary>
        protected override async void OnStart()
        {
            var token = StopToken;
            // Data and view load in parallel. Both must finish before any state is shown, because
            // showing needs the view and the provider's per-mode data.
            await Task.WhenAll(
                WaitForDataAsync(token),
                AddIndicatorAsync(token)
            );
            // If view creation was cancelled, _indicatorView stays null, so nothing is subscribed
            // and the module stays silent.
            if (token.IsCancellationRequested || !IsIndicatorEnabled)
            {
                return;
            }
            await SwitchStateAsync(_bffModuleInfoProvider.GetCurrentModeIndex());
            if (token.IsCancellationRequested)
            {
                return;
            }
            // Handlers are hooked only after the first state is shown, so they can rely on the
            // view existing.
            _bffModuleInfoProvider.ModeSwitched += OnModeSwitched;
            _communicationService.IndicatorModelUpdated.Subscribe(OnIndicatorModelUpdated);
            _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _communicationService.JackpotWon.Subscribe(OnJackpotWin);
            _indicatorView.InfoButtonClicked += OnInfoButtonClicked;
            _indicatorView.FlipFinished += OnFlipFinished;
            _indicatorView.InfoButtonBounceAnimationIsReady += OnInfoButtonBounceAnimationIsReady;
            _indicatorView.InfoButtonBounceAnimationCompleted += CompleteInfoButtonBounceAnimation;
            
            // Replays a win the info provider already holds, so a jackpot won before this
            // controller started still goes through the queue.
            await HandleInRoundJackpotWinAsync(token);
        }

        protected override void OnStop()
        {
            // The view's own event handlers are removed inside RemoveIndicator, before the view is
            // disposed.
            _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _communicationService.JackpotWon.Unsubscribe(OnJackpotWin);
            _communicationService.IndicatorModelUpdated.Unsubscribe(OnIndicatorModelUpdated);
            _bffModuleInfoProvider.ModeSwitched -= OnModeSwitched;
            // Clearing LastWinner keeps the next start from replaying the same win.
            _infoProvider.LastWinner = null;
            RemoveInfoTooltip();
            RemoveIndicator();
            _currentState = null;
        }

        protected override void OnDispose()
        {
        }
        
        private async void OnModeSwitched(int fromMode, int toMode)
        {
            await SwitchStateAsync(toMode);
        }

        /// <summary>
        /// Blocks the indicator when the selected bundle is not among the supported bundle ids; the
        /// cards count is not used.
        /// </summary>
        private void OnCardsBuying(int cardsCount)
        {
            if (!_infoProvider.InfoModel.SupportedBundleIds.Contains(_bffModuleInfoProvider.SelectedBundle.BundleId))
            {
                BlockIndicator();
            }
        }
        
        /// <summary>
        /// The wait is created before NotifyReady, so a reply that arrives at once is not missed.
        /// On a completed result, each mode that has an indicator state seeds the animation
        /// provider, all with one receive time; on cancellation _model stays unset.
        /// </summary>
        private async Task WaitForDataAsync(CancellationToken token)
        {
            var waitTask = _communicationService.IndicatorModelUpdated.WaitSafeAsync(token);
            _communicationService.NotifyReady();
            _analytics.SendNotifyReadySent();
            var result = await waitTask;

            if (result.IsCompleted)
            {
                _model = result.Result;
                var dataReceivedTime = ServerTime.Now;
                foreach (var pair in _model.Modes)
                {
                    if (_infoProvider.TryGetIndicatorState(pair.Key, out var state))
                    {
                        _animationInfoProvider.UpdateModeData(pair.Key, pair.Value, dataReceivedTime, state.MaxValue);
                    }
                }
            }
        }

        /// <summary>
        /// The running win animation and the flip timer are stopped first because they belong to
        /// the previous mode. A mode with an indicator state is shown the first time (provider
        /// inactive) or updated in place. A mode without one hides the indicator, but only if it
        /// was showing.
        /// </summary>
        private async Task SwitchStateAsync(int mode)
        {
            _winAnimationTokenSource?.Cancel();
            StopFlipTimer();
            if (_infoProvider.TryGetIndicatorState(mode, out var state))
            {
                if (_animationInfoProvider.IsActive)
                {
                    UpdateIndicator(state);
                }
                else
                {
                    ShowIndicator(state);
                }
            }
            else if (_animationInfoProvider.IsActive)
            {
                await HideIndicatorAsync();
            }
        }

        /// <summary>
        /// The view is shown and the state applied before OnFramePulsate is hooked, so per-frame
        /// updates start with a valid _currentState and an active provider.
        /// </summary>
        private void ShowIndicator(BigWinJackpotIndicatorStateModel state)
        {
            _indicatorView.Show();
            _analytics.SendIndicatorShowAnimation();
            UpdateIndicator(state);
            _indicatorView.FramePulse.FramePulsate += OnFramePulsate;
            DispatchBubblingEvent(new IndicatorVisibilityChangedEvent(true));
        }
        
        /// <summary>
        /// Runs every frame while the indicator is visible. It does nothing while flipped, capped
        /// or during a win animation, since those paths drive the view themselves.
        /// </summary>
        private void OnFramePulsate(float dt)
        {
            if (_flipped || _maxedOut || _isAnimationInProgress)
            {
                return;
            }

            var value = _animationInfoProvider.GetValue(ServerTime.Now);

            var reel3Delta = _infoProvider.Config.ReelsDelta;
            var int3Value = (int)Math.Ceiling(value);

            // Example: with MaxValue 1000 and value 999.4, the ceiling equals the maximum, so the
            // reel delta is scaled by 0.6 and the last reel slows as the value nears the cap.
            if (int3Value == _currentState.MaxValue)
            {
                reel3Delta *= _currentState.MaxValue - value;
            }
            else if (int3Value > _currentState.MaxValue)
            {
                // Past the cap, the value is clamped, the maxed-out look is shown and _maxedOut is
                // set, so every later frame returns early.
                value = _currentState.MaxValue;
                _indicatorView.ShowMaxedOut();
                reel3Delta = 0;
                _maxedOut = true;
            }

            var reelsModel = BigWinJackpotIndicatorUtils.CalculateReelsModels(value, _initialValue, reel3Delta);

            _indicatorView.UpdateJackpotValue(reelsModel);
            // Fewer active reels than on the last frame means a reel stopped, which plays the stop
            // sound.
            if (_activeReels.Count > reelsModel.ActiveReelModels.Count)
            {
                _soundPlayer.PlaySound("spin_stopped", false, false, true);
            }

            _activeReels = reelsModel.ActiveReelModels;
        }

        /// <summary>
        /// Applies the state, points the provider at the state's target mode and stores the
        /// truncated value (999.7 becomes 999) as _initialValue. Activate indexes the provider's
        /// dictionary, so data for TargetModeId must already have arrived. A value at or above
        /// MaxValue shows the cap at once. Otherwise the cap is hidden and _maxedOut cleared, so
        /// per-frame updates resume.
        /// </summary>
        private void UpdateIndicator(BigWinJackpotIndicatorStateModel state)
        {
            SetState(state);
            _animationInfoProvider.Activate(state.TargetModeId);
            var jackpotValue = (int)_animationInfoProvider.GetValue(ServerTime.Now);
            _initialValue = jackpotValue;
            if (jackpotValue >= state.MaxValue)
            {
                _indicatorView.SetJackpotValue(state.MaxValue);
                _indicatorView.ShowMaxedOut();
                _maxedOut = true;
            }
            else
            {
                _indicatorView.SetJackpotValue(jackpotValue);
                _indicatorView.HideMaxedOut();
                _maxedOut = false;
            }
        }

        /// <summary>
        /// The frame pulse is unhooked before the provider is deactivated, because OnFramePulsate
        /// calls GetValue, which needs an active model. After the hide animation, the state and
        /// flip flag are reset so a later show takes SetState's plain path.
        /// </summary>
        private async Task HideIndicatorAsync()
        {
            _indicatorView.FramePulse.FramePulsate -= OnFramePulsate;
            _animationInfoProvider.Deactivate();
            await _indicatorView.HideAsync();
            _analytics.SendIndicatorHideAnimation();
            _currentState = null;
            _flipped = false;
            DispatchBubblingEvent(new IndicatorVisibilityChangedEvent(false));
        }

        /// <summary>
        /// Flipping stops, the front face and cap are restored, and the view is marked inactive.
        /// The timer is not restarted here, so flipping resumes only on a later SetState with a
        /// flipping state.
        /// </summary>
        private void BlockIndicator()
        {
            if (!_animationInfoProvider.IsActive)
            {
                return;
            }
            StopFlipTimer();
            if (_flipped)
            {
                _indicatorView.FlipBackToState(_currentState);
                _flipped = false;
                if (_maxedOut)
                {
                    _indicatorView.ShowMaxedOut();
                }
            }

            _indicatorView.SetActiveState(false);
        }
        
        private async Task AddIndicatorAsync(CancellationToken token)
        {
            // On cancellation _indicatorView stays null, which IsIndicatorEnabled reports as no
            // indicator.
            var result = await _viewsFactory.CreateIndicatorViewAsync(token);
            if (result.IsCancelled)
            {
                return;
            }

            _indicatorView = result.Result;
            _underCardsOverlay.IndicatorPlaceholder.AddChild(_indicatorView);
        }

        /// <summary>
        /// View handlers are removed here and the view is detached with DisposeAndUnload.
        /// </summary>
        private void RemoveIndicator()
        {
            if (IsIndicatorEnabled)
            {
                _indicatorView.InfoButtonClicked -= OnInfoButtonClicked;
                _indicatorView.FlipFinished -= OnFlipFinished;
                _indicatorView.InfoButtonBounceAnimationIsReady -= OnInfoButtonBounceAnimationIsReady;
                _indicatorView.InfoButtonBounceAnimationCompleted -= CompleteInfoButtonBounceAnimation;
                StopFlipTimer();
                _underCardsOverlay.IndicatorPlaceholder.RemoveChild(_indicatorView, ComponentRemoveMode.DisposeAndUnload);
            }
        }

        /// <summary>
        /// The notification shows only when some configured indicator state is active. It runs
        /// under the view context lock taken with StopToken, so it waits for other holders of that
        /// lock.
        /// </summary>
        private async Task PlayUserWonNotificationAsync(BigWinJackpotWinModel model, CancellationToken token)
        {
            _analytics.SendWinnerReceived();
            if (_infoProvider.InfoModel.IndicatorStates.Values.Any(x => x.Active))
            {
                using (await ViewContext.LockAsync(StopToken))
                {
                    await ShowJackpotWinNotificationAsync(model, token);
                }
            }
        }

        /// <summary>
        /// Plays only when the current mode's state targets the won mode. The linked token lets
        /// either stop or a mode switch cancel it. On cancellation the flip timer is not restarted
        /// and the mode data is not rebased, and the finally block always disposes both sources and
        /// clears the field.
        /// </summary>
        private async Task PlayResetAnimationAsync(BigWinJackpotWinModel model, CancellationToken token)
        {
            if (_infoProvider.TryGetIndicatorState(_bffModuleInfoProvider.GetCurrentModeIndex(), out var state) && state.TargetModeId == model.ModeId)
            {
                _winAnimationTokenSource = new CancellationTokenSource();
                var linkedToken = CancellationTokenSource.CreateLinkedTokenSource(token, _winAnimationTokenSource.Token);
                try
                {
                    if (linkedToken.IsCancellationRequested)
                    {
                        return;
                    }

                    // A flipping state is forced back to the front face so that the win animation
                    // plays on it.
                    if (state.Flipping)
                    {
                        StopFlipTimer();
                        if (_flipped)
                        {
                            _indicatorView.FlipBackToState(_currentState);
                            _flipped = false;
                        }
                    }

                    if (_maxedOut && !_flipped)
                    {
                        _indicatorView.HideMaxedOutAnimated();
                    }

                    // Clearing _maxedOut lets per-frame updates run again once the queue finishes.
                    _maxedOut = false;
                    _indicatorView.ShowWinAnimation(state.TargetModeId);

                    await _indicatorAnimator.RunWinAnimationAsync(_indicatorView, model.Amount, model.Value,
                        _infoProvider.Config, linkedToken.Token);

                    if (linkedToken.IsCancellationRequested)
                    {
                        return;
                    }

                    if (state.Flipping)
                    {
                        StartFlipTimer();
                    }
                    
                    // Rebased with isActive true, so the reset value is anchored at the moment the
                    // animation ends, not at the server timestamp, and the reels continue from the
                    // shown value.
                    _animationInfoProvider.ResetModeData(state.TargetModeId, new BigWinJackpotIndicatorModeModel()
                    {
                        Rate = model.Rate,
                        Timestamp = model.TimeStamp,
                        Value = model.Value
                    }, true);
                    _analytics.SendIndicatorResetAnimation();
                }
                finally
                {
                    linkedToken.Dispose();
                    _winAnimationTokenSource.Dispose();
                    _winAnimationTokenSource = null;
                }
            }
        }

        private async void OnJackpotWin(BigWinJackpotWinModel model)
        {
            // Wins for modes without an indicator state are logged and dropped; the rest enter the
            // queue.
            if (_infoProvider.InfoModel.IndicatorStates.ContainsKey(model.ModeId))
            {
                await HandleJackpotWinAsync(model, StopToken);
            }
            else
            {
                Log.Warn(LogCategory.Ixtalor, $"BigWinJackpot event of unsupported mode ( {model.ModeId} ) received", null);
            }
        }

        private void OnIndicatorModelUpdated(BigWinJackpotIndicatorModel model)
        {
            _analytics.SendUpdateReceived();
            _model = model;
            var dataReceivedTime = ServerTime.Now;
            // Each mode is forwarded with one receive time; modes without an indicator state are
            // skipped, and the provider ignores repeated timestamps.
            foreach (var pair in _model.Modes)
            {
                if (_infoProvider.TryGetIndicatorState(pair.Key, out var state))
                {
                    _animationInfoProvider.UpdateModeData(pair.Key, pair.Value, dataReceivedTime, state.MaxValue);
                }
            }
        }

        /// <summary>
        /// The first caller becomes the only loop runner, and later calls just enqueue and return.
        /// Each win rebases its mode with the server timestamp and shows a notification, but the
        /// reset animation runs only when the queue is empty after that notification. Example: wins
        /// A and B queued together show notifications A then B and one reset animation for B.
        /// </summary>
        private async Task HandleJackpotWinAsync(BigWinJackpotWinModel model, CancellationToken token)
        {
            _winModelsQueue.Enqueue(model);
            if (!_isAnimationInProgress)
            {
                _isAnimationInProgress = true;
                while (_winModelsQueue.Count > 0)
                {
                    var currentModel = _winModelsQueue.Dequeue();
                    _animationInfoProvider.ResetModeData(currentModel.ModeId, new BigWinJackpotIndicatorModeModel()
                    {
                        Rate = currentModel.Rate,
                        Timestamp = currentModel.TimeStamp,
                        Value = currentModel.Value
                    }, false);
                    
                    await PlayUserWonNotificationAsync(currentModel, token);
                    if (_winModelsQueue.Count == 0)
                    {
                        await PlayResetAnimationAsync(currentModel, token);
                    }
                    
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                _isAnimationInProgress = false;
            }
        }

        private Task HandleInRoundJackpotWinAsync(CancellationToken token)
        {
            return _infoProvider.HasLastWinner ? HandleJackpotWinAsync(_infoProvider.LastWinner, token) : Task.CompletedTask;
        }

        /// <summary>
        /// Picks how the view reaches the new state. A flipped view flips straight to it and takes
        /// its active flag. A different previous state animates a transition; otherwise the state
        /// is set directly. A flipping state restarts the timer, and an inactive one stops the info
        /// button bounce.
        /// </summary>
        private void SetState(BigWinJackpotIndicatorStateModel state)
        {
            if (_flipped)
            {
                _indicatorView.FlipBackToState(state);
                _indicatorView.SetActiveState(state.Active);
                _flipped = false;
            }
            else if (_currentState != null && _currentState != state)
            {
                _indicatorView.SetTransitionState(_currentState, state);
            }
            else
            {
                _indicatorView.SetState(state);
            }

            if (state.Flipping)
            {
                StartFlipTimer();
            }

            if (!state.Active)
            {
                _indicatorView.StopInfoButtonBounceAnimation();
            }

            _currentState = state;
        }

        /// <summary>
        /// The timer first fires after FlipDurationMs and starts a flip. OnFlipFinished then marks
        /// the view flipped and rearms the timer for FlipBackDurationMs. The next firing flips
        /// back, restores the cap and rearms for FlipDurationMs. Starting a flip also ends the
        /// bounce for the session and hides the cap with animation.
        /// </summary>
        private void OnFlipTimerElapsed()
        {
            if (_flipped)
            {
                _indicatorView.FlipBackToState(_currentState);
                if (_maxedOut)
                {
                    _indicatorView.ShowMaxedOut();
                }

                _flipped = false;
                _flipTimer.ResetTo(_infoProvider.Config.FlipDurationMs);
                return;
            }

            _indicatorView.Flip();
            CompleteInfoButtonBounceAnimation();
            _indicatorView.StopInfoButtonBounceAnimation();
            if (_maxedOut)
            {
                _indicatorView.HideMaxedOutAnimated();
            }
        }

        /// <summary>
        /// _flipped is set only when the view reports the flip done, so per-frame updates keep
        /// running during the flip itself.
        /// </summary>
        private void OnFlipFinished()
        {
            _flipped = true;
            _flipTimer.ResetTo(_infoProvider.Config.FlipBackDurationMs);
        }

        /// <summary>
        /// Each call puts a new one-shot timer, driven by the view's frame pulse, in the field
        /// without stopping the old one, so callers run StopFlipTimer first.
        /// </summary>
        private void StartFlipTimer()
        {
            _flipTimer = new Monosyne.GameTimer(_infoProvider.Config.FlipDurationMs, _indicatorView.FramePulse, Monosyne.GameTimer.TimerMode.OneShot);
            _flipTimer.Elapsed += OnFlipTimerElapsed;
        }

        /// <summary>
        /// Unhooks before stopping, so a timer left in the field can no longer reach
        /// OnFlipTimerElapsed; the field itself is kept.
        /// </summary>
        private void StopFlipTimer()
        {
            if (_flipTimer != null)
            {
                _flipTimer.Elapsed -= OnFlipTimerElapsed;
                _flipTimer.Stop();
            }
        }

        /// <summary>
        /// Returns quietly when no over-cards overlay was given. If creation was cancelled or the
        /// controller died meanwhile, a view that did complete is disposed. Otherwise the Flow
        /// shows then hides the view in order, and the view is removed with DisposeAndUnload.
        /// </summary>
        private async Task ShowJackpotWinNotificationAsync(BigWinJackpotWinModel model, CancellationToken token)
        {
            if (_overCardsOverlay == null)
            {
                return;
            }
            var viewModel = new BigWinJackpotNotificationViewModel(model.ModeId, model.Avatar, model.FrameId, model.Username, _infoProvider.Config.UsernameLengthLimit, model.Amount);
            var result = await _viewsFactory.CreateNotificationViewAsync(viewModel, token);
            if (result.IsCancelled || IsControllerDead)
            {
                result.DisposeIfCompleted();
                return;
            }

            var view = result.Result;
            _overCardsOverlay.NotificationPlaceholder.AddChild(view);
            await new Flow(token, "ShowJackpotWinNotificationFlow")
                .WithTask(() => view.ShowAsync(token))
                .WithTask(() => view.HideAsync(token))
                .Run();
            _overCardsOverlay.NotificationPlaceholder.RemoveChild(view, ComponentRemoveMode.DisposeAndUnload);
        }

        /// <summary>
        /// A click ends the bounce in the view and in the session setting before the tooltip opens.
        /// </summary>
        private async void OnInfoButtonClicked()
        {
            _analytics.SendInfoClicked();
            _indicatorView.StopInfoButtonBounceAnimation();
            CompleteInfoButtonBounceAnimation();
            await ShowInfoTooltipAsync();
        }

        /// <summary>
        /// The tooltip is created once, under an invisible overlay held during the async creation,
        /// and reused on later clicks with its mode updated. It is placed using the first over-card
        /// selection rack placeholder of the purchase bundles view and the info button's world
        /// position.
        /// </summary>
        private async Task ShowInfoTooltipAsync()
        {
            if (_infoTooltip == null)
            {
                using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
                {
                    var result = await _viewsFactory.CreateJackpotInfoTooltipAsync(_currentState.ModeId, StopToken);
                    if (result.IsCancelled || IsControllerDead)
                    {
                        return;
                    }

                    _infoTooltip = result.Result;
                }
            }

            _infoTooltip.SetMode(_currentState.ModeId);
            var placeholder = _layoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder(0);
            _infoTooltip.ShowInWorldPosition(placeholder, _indicatorView.GetInfoButtonWorldPosition());
        }

        /// <summary>
        /// Disposes and forgets the cached tooltip, so the next start creates a fresh one.
        /// </summary>
        private void RemoveInfoTooltip()
        {
            _infoTooltip.DisposeIfNotNull();
            _infoTooltip = null;
        }

        /// <summary>
        /// The bounce runs only while the session setting still allows it and the current state is
        /// active.
        /// </summary>
        private void OnInfoButtonBounceAnimationIsReady()
        {
            if (_transientSessionSettings.ShowBigWinJackpotInfoButtonBounceAnimation && _currentState.Active)
            {
                _indicatorView.ShowInfoButtonBounce();
            }
        }

        /// <summary>
        /// Once the flag is false, later ready signals start no bounce.
        /// </summary>
        private void CompleteInfoButtonBounceAnimation()
        {
            _transientSessionSettings.ShowBigWinJackpotInfoButtonBounceAnimation = false;
        }
        
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(BigWinJackpotIndicatorController));

        /// <summary>
        /// Carries the two overlay views used: the indicator goes into the under-cards placeholder
        /// and win notifications go into the over-cards one.
        /// </summary>
        internal class Parameters
        {
            public readonly IBigWinJackpotUnderCardsBadgeOverlayView UnderCardsOverlayView;
            public readonly IBigWinJackpotOverCardsBadgeOverlayView OverCardsOverlayView;


            public Parameters(IBigWinJackpotUnderCardsBadgeOverlayView underCardsOverlayView, IBigWinJackpotOverCardsBadgeOverlayView overCardsOverlayView)
            {
                UnderCardsOverlayView = underCardsOverlayView;
                OverCardsOverlayView = overCardsOverlayView;
            }
        }
        
    }
}
