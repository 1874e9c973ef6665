/*
 * Runs a multi-level pick mini-game. Loading arms an overall timeout. Showing builds world 1 and
 * attaches it. PlayGameAsync then loops over the model's steps: it switches worlds when a level
 * number exceeds 1, wires a pick manager to the current world's buttons and waits for picks. Each
 * pick stops the highlight loop, drops touch tracking, plays a bubble at the last touch and runs
 * the multiplier animation, adding a reward container or promo chest animation on the last level.
 * _currentWorldView and _lastTouchEvent are shared by the loop, the world switch and the pick
 * handler, and StopToken with IsGameDead cuts each stage short.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Managers.Picks;
using BB.Bingo.Common.Managers.Picks.MultiPick;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.Doors.Common;
using BB.Bingo.RoomModules.Doors.Common.Communication.Services;
using BB.Bingo.RoomModules.Doors.Common.Models;
using BB.Bingo.RoomModules.Doors.MiniGame.Factories;
using BB.Bingo.RoomModules.Doors.MiniGame.Views;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Events;

namespace BB.Bingo.RoomModules.Doors.MiniGame
{
    internal class DoorsMiniGame : BingoMiniGameBase<IDoorsMiniGameView, DoorsMiniGameModel>
    {
        /// <summary>
        /// First wait, in ms, of the closing reward flow. It runs once the step loop has finished,
        /// before the showed message is sent.
        /// </summary>
        private const int LastItemPickedTimeoutMs = 1500;
        /// <summary>
        /// Trailing wait, in ms, after the win animation in the closing reward flow.
        /// </summary>
        private const int MinigameTimeoutMs = 500;
        /// <summary>
        /// Number of multiplier views requested from the factory for each pick and handed to the
        /// animator.
        /// </summary>
        private const int MultipliersInAnimationCount = 3;
        /// <summary>
        /// Scales the timeout in StartGameTimer, so the whole game may take twice the per-level
        /// limit times the level count.
        /// </summary>
        private const int AcceptableTimeMultiplier = 2;
        private readonly IMiniGameTimer _timer;
        private readonly IDoorsMiniGameViewsFactory _doorsViewsFactory;
        private readonly IDoorsAnimator _doorsAnimator;
        private readonly IDoorsPickManagerFactory _pickManagerFactory;
        private readonly IDoorsCommunicationService _doorsCommunicationService;
        private readonly IErrorHandler _errorHandler;
        private readonly IDoorsInfoProvider _infoProvider;
        /// <summary>
        /// World that currently receives picks. SwitchToNextWorldAsync replaces it only after the
        /// transition has finished.
        /// </summary>
        private IDoorsWorldView _currentWorldView;
        /// <summary>
        /// Last touch on the current world's buttons, used to place the bubble animation. It is
        /// cleared on a world switch so a touch from the previous world is never reused.
        /// </summary>
        private AbstractTouchEvent _lastTouchEvent;
        /// <summary>
        /// Created per step and linked to StopToken. A pick can then stop the highlight loop alone,
        /// while stopping the game also cancels it.
        /// </summary>
        private CancellationTokenSource _highlightCancellationSource;
        /// <summary>
        /// Overall timeout timer from StartGameTimer. Dispose unsubscribes and stops it.
        /// </summary>
        private GameTimer _gameTimeoutTimer;

        public DoorsMiniGame(
            DoorsMiniGameModel model,
            IDoorsMiniGameView view,
            IMiniGameTimer timer,
            Func<IPromosManager> roundPromosManagerCreateFunc,
            IMiniGamePromoViewFactory promoTimerViewFactory,
            IDoorsMiniGameViewsFactory doorsViewsFactory,
            IDoorsAnimator doorsAnimator,
            IDoorsPickManagerFactory pickManagerFactory,
            IDoorsCommunicationService doorsCommunicationService,
            IErrorHandler errorHandler,
            IDoorsInfoProvider infoProvider,
            ControllerBase controller) 
            : base(model, view, roundPromosManagerCreateFunc, promoTimerViewFactory, controller)
        {
            _timer = timer;
            _doorsViewsFactory = doorsViewsFactory;
            _doorsAnimator = doorsAnimator;
            _pickManagerFactory = pickManagerFactory;
            _doorsCommunicationService = doorsCommunicationService;
            _errorHandler = errorHandler;
            _infoProvider = infoProvider;
        }

        public override RoundMiniGamePriority Priority => RoundMiniGamePriority.Doors;

        public override Task LoadingAsync(IViewContext viewContext, CancellationToken token)
        {
            // The timeout is built from model values only, before the rest of loading is delegated
            // to the base class.
            StartGameTimer();
            return base.LoadingAsync(viewContext, token);
        }

        public override Task OnShowAsync(IViewContext viewContext, IShowingBehavior showingBehavior, CancellationToken token)
        {
            // The incoming showingBehavior is ignored and replaced by a generic mini-game behavior
            // with a fade, applied to both show and hide.
            var miniGameShowingBehavior = new MiniGameGenericShowingBehavior(MiniGameView)
            {
                FadeSettings = new FadeSettings(1f)
            };
            miniGameShowingBehavior.ShowOptions |= ShowingBehaviorOptions.MiniGameFade;
            miniGameShowingBehavior.HideOptions |= ShowingBehaviorOptions.MiniGameFade;
            return base.OnShowAsync(viewContext, miniGameShowingBehavior, token);
        }

        /// <summary>
        /// Sets _currentWorldView, which PlayGameAsync needs. It stays null if the game died or
        /// world creation was cancelled, and the loop then returns at once.
        /// </summary>
        public override async Task OnShowingAsync(CancellationToken token)
        {
            await base.OnShowingAsync(token);
            if (IsGameDead)
            {
                return;
            }

            // World 1 is created here, and later worlds come from SwitchToNextWorldAsync.
            var worldView = await _doorsViewsFactory.CreateWorldAsync(1, StopToken);
            if (worldView.IsCancelled)
            {
                return;
            }

            _currentWorldView = worldView.Result;
            MiniGameView.SetWorld(_currentWorldView, 1);
        }

        public override async Task PlayGameAsync(CancellationToken token)
        {
            // One iteration per step. The loop ends early as soon as the game is no longer alive.
            for (var i = 0; i < MiniGameModel.Steps.Count && IsGameAlive; ++i)
            {
                MiniGameView.ResetTimer();
                var worldIndex = i;
                // Levels is indexed with the step index, so it needs at least as many entries as
                // Steps. Example: step index 1 with LevelNumber 2 switches to world 2.
                if (MiniGameModel.Levels[worldIndex].LevelNumber > 1)
                {
                    await SwitchToNextWorldAsync(worldIndex + 1);
                    if (IsGameDead)
                    {
                        return;
                    }
                }

                if (_currentWorldView == null)
                {
                    return;
                }

                // A new pick manager per step, using the current buttons and the view's timer
                // duration so its countdown matches the timer states.
                var pickManager = _pickManagerFactory.Create(
                    _currentWorldView.Buttons, 
                    _timer, 
                    MiniGameView.TimerDurationMs, 
                    MiniGameView.FramePulse);
                // Captures the copy worldIndex rather than i, because the for variable is shared
                // by all iterations. The handler would otherwise see later values.
                pickManager.PickedAsync.Fired += selectedItem => OnItemPickedAsync(selectedItem, worldIndex);
                // Records touches so the bubble can appear where the player tapped.
                // OnItemPickedAsync unsubscribes again.
                _currentWorldView.Buttons.ForEach(button => button.TouchEvent += OnTouchButton);

                _highlightCancellationSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
                // Not awaited, so waiting for picks starts while the highlighting keeps running.
                _currentWorldView.HighlightItemsAsync(MiniGameView.FramePulse, _highlightCancellationSource.Token).AvoidUnobserved();
                if (IsGameDead)
                {
                    return;
                }

                // The pick animations run from the PickedAsync handler, so this await ends the
                // step only when the manager reports its picks done.
                await pickManager.WaitPicksAsync(StopToken);
            }

            await new Flow(StopToken, "Doors minigame reward animation flow")
                .WithTask(() => GameTimer.Wait(LastItemPickedTimeoutMs, MiniGameView.FramePulse, StopToken))
                .WithVoid(() => _doorsCommunicationService.SendMiniGameShowedMessage())
                .WithTask(() => MiniGameView.WinComponent.PlayAsync(StopToken))
                .WithTask(() => GameTimer.Wait(MinigameTimeoutMs, MiniGameView.FramePulse, StopToken))
                .Run();
        }

        /// <summary>
        /// The Elapsed handler is removed before stopping, so the disposed game reports no timeout.
        /// The view is detached before base disposal.
        /// </summary>
        public override void Dispose()
        {
            if (_gameTimeoutTimer != null)
            {
                _gameTimeoutTimer.Elapsed -= GameTimeoutTimerOnElapsed;
                _gameTimeoutTimer.Stop();
            }

            if (MiniGameView.HasParent())
            {
                MiniGameView.RemoveFromParent();
            }

            base.Dispose();
        }

        private void OnTouchButton(WidgetNode widgetNode, AbstractTouchEvent abstractTouchEvent)
        {
            _lastTouchEvent = abstractTouchEvent;
        }

        private void StartGameTimer()
        {
            // Example: TimeLimitMs 10000 with 3 levels gives 10000 * 3 * 2 = 60000 ms.
            var estimatedGameDurationMs = MiniGameModel.TimeLimitMs  * MiniGameModel.Levels.Count * AcceptableTimeMultiplier;
            _gameTimeoutTimer = new GameTimer(estimatedGameDurationMs, MiniGameView.FramePulse);
            _gameTimeoutTimer.Elapsed += GameTimeoutTimerOnElapsed;
        }

        private void GameTimeoutTimerOnElapsed()
        {
            // A finished or stopped game ignores the timeout. Only a live game reports the error.
            if (IsGameDead)
            {
                return;
            }

            _errorHandler.Handle(new ReportableError(35010, "", null));
        }

        /// <summary>
        /// The new world goes into its slot before the transition, so both worlds exist during it.
        /// The old world leaves slot worldNumber - 1 only afterwards. If the game dies
        /// mid-transition, _currentWorldView still holds the old world.
        /// </summary>
        private async Task SwitchToNextWorldAsync(int worldNumber)
        {
            var worldViewOperation = await _doorsViewsFactory.CreateWorldAsync(worldNumber, StopToken);
            if (worldViewOperation.IsCancelled)
            {
                return;
            }

            MiniGameView.SetWorld(worldViewOperation.Result, worldNumber);
            await MiniGameView.TransitionToWorldAsync(worldNumber, StopToken);
            if (IsGameDead)
            {
                return;
            }

            MiniGameView.RemoveWorld(_currentWorldView, worldNumber - 1);
            _lastTouchEvent = null;
            _currentWorldView = worldViewOperation.Result;
            // Advances the level bar once per switch, keeping its highlighted index in step with
            // the world number.
            await MiniGameView.LevelBarComponent.IncreaseAsync(StopToken);
        }

        private async Task OnItemPickedAsync(ItemSelection itemSelection, int worldIndex)
        {
            // Cancels only this step's highlight source. The game itself keeps running.
            _highlightCancellationSource.Cancel();
            // Unsubscribing first freezes _lastTouchEvent as the touch that preceded this pick. No
            // bubble is shown if nothing was touched.
            _currentWorldView.Buttons.ForEach(b => b.TouchEvent -= OnTouchButton);
            if (_lastTouchEvent != null)
            {
                TriggerBubbleClickAnimation(_lastTouchEvent);
            }

            _currentWorldView.DisableHover();
            var currentStep = MiniGameModel.Steps[worldIndex];
            // Builds the multiplier views for this step's data. The multiplier animation is
            // skipped unless the operation completed.
            var multiplierViewsOperation = await _doorsViewsFactory.CreateMultipliersAsync(MultipliersInAnimationCount, currentStep, StopToken);
            if (multiplierViewsOperation.IsCompleted)
            {
                await _doorsAnimator.RunMultiplierAnimationsAsync(
                    MiniGameView.RewardPanelComponent, 
                    _currentWorldView, 
                    itemSelection.Index, 
                    worldIndex, 
                    multiplierViewsOperation.Result, 
                    MiniGameView.FramePulse, 
                    StopToken);
            }

            if (IsGameDead)
            {
                return;
            }

            // Runs on the last level only. A reward container takes precedence over an active
            // promo chest, and neither plays when both are absent.
            if (worldIndex == MiniGameModel.Levels.Count - 1)
            {
                if (_infoProvider.RoundModel.HasRewardContainer)
                {
                    await _doorsAnimator.RunRewardContainerAnimationAsync(
                        MiniGameView, 
                        _currentWorldView, 
                        itemSelection.Index, 
                        MiniGameView.FramePulse,
                        _infoProvider.RoundModel.RewardContainer, 
                        StopToken);
                }
                else if (_infoProvider.RoundModel.RoundBar.IsPromoChestActive)
                {
                    await _doorsAnimator.RunPromoChestAnimationAsync(
                        MiniGameView, 
                        _currentWorldView, 
                        itemSelection.Index, 
                        MiniGameView.FramePulse, 
                        StopToken);
                }
            }
        }

        /// <summary>
        /// async void, so the pick handler continues to the multiplier animation without waiting
        /// for the bubble view to load. The bubble is placed at the touch's position inside the
        /// current world.
        /// </summary>
        private async void TriggerBubbleClickAnimation(AbstractTouchEvent abstractTouchEvent)
        {
            var bubbleClickViewOperation = await _doorsViewsFactory.CreateBubbleClickViewAsync(StopToken);
            if (bubbleClickViewOperation.IsCancelled)
            {
                return;
            }

            _doorsAnimator.RunBubbleClickAnimation(abstractTouchEvent.Touch, bubbleClickViewOperation.Result, _currentWorldView);
        }
    }
}
