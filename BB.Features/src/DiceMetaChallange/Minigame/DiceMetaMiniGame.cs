/*
 * Runs a board-style dice minigame: it shows a modal view, builds the roll button, progress bars,
 * timer, pin and tiles, then loops waiting for a roll, asking the communication service for the
 * throw result and animating the dice and pin steps across the tiles. All async work reads
 * StopToken from _endGameTokenSource, so cancelling that source through the close button, a
 * maintenance response or the caller's token ends the loop and the running flows. ShowAsync must
 * finish before PlayGameAsync, because it sets _viewContext, _pinView and the _tiles dictionary
 * that every step uses. The shared _minigameModel is updated on each throw and replaced by
 * _nextTierMinigameModel once a tier completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Infrastructure.Communication;
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Animations;
using BB.Features.DiceMetaChallange.Minigame.Common;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.MovingStrategies;
using BB.Features.DiceMetaChallange.Minigame.Tiles;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.DiceMetaChallange.Minigame.Views.Components.TiersBar.Components;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using JetBrains.Annotations;
using BB.Features.MetaChallenge.Common;
using BB.Features.DiceMetaChallange.Minigame.Views.Components;
using Facebook.Common;
using AsyncEvent = Facebook.Common.AsyncEvent;

namespace BB.Features.DiceMetaChallange.Minigame
{
    internal class DiceMetaMiniGame : IDiceMetaMiniGame
    {
        /// <summary>
        /// Pause after each pin step, in milliseconds; it is passed through the speed service's
        /// CorrectDuration, so fast mode may change the real wait.
        /// </summary>
        private const int StepDelayMs = 1000;
        private const string AutoRollActivateSoundId = "sound_mg_auto_roll_activate";
        private const string RollButtonAPickSoundId = "sound_mg_button_roll_pick";
        private const string BackgroundSoundId = "sound_mg_music";

        private readonly IDiceMetaMiniGameView _miniGameView;
        private readonly IPinMovingStrategyFactory _pinMovingStrategyFactory;
        private readonly IDicesAnimator _dicesAnimator;
        private readonly ITilesContext _tilesContext;
        private readonly IDiceMetaCommunicationService _diceMetaCommunicationService;
        private readonly IDiceMetaGameSpeedService _diceGameSpeedService;
        private readonly IMetaChallengeEventProducer _metaChallengeEventProducer;
        private readonly IDiceMetaSoundPlayer _diceMetaSoundPlayer;
        private readonly Func<IDiceMetaMiniGameView, IRewardsAnimator> _rewardsAnimatorFactory;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IDiceMetaViewsFactory _diceMetaViewsFactory;
        private readonly Func<IRewardsAnimator, ITileFactory> _tileFactoryGenerator;
        private readonly IFramePulse _framePulse;

        /// <summary>
        /// Replaced by a linked source in ShowAsync and again in PlayGameAsync; each new source is
        /// linked to the previous one's token, so cancelling an earlier source still stops later
        /// work.
        /// </summary>
        private CancellationTokenSource _endGameTokenSource;
        /// <summary>
        /// Tile objects keyed by TileIndex, filled once in InitializeTilesAsync and then used for
        /// pin moves, tile notifications and tile model updates.
        /// </summary>
        private readonly Dictionary<int, ITile> _tiles = new Dictionary<int, ITile>();
        private IPinView _pinView;
        private Task _gameTask;
        private IViewContext _viewContext;
        /// <summary>
        /// Updated in place on every throw and swapped for the next tier's model after the
        /// tier-complete popup.
        /// </summary>
        private DiceMetaMinigameModel _minigameModel; 
        /// <summary>
        /// Set by UpdateMinigameDataAsync when a lap completes a tier; stays null until that
        /// happens and is read by the tier-complete flow in ShowPinStepsAsync.
        /// </summary>
        private DiceMetaMinigameModel _nextTierMinigameModel;
        /// <summary>
        /// Makes sure the push arrow is shown only before the first roll of this instance.
        /// </summary>
        private bool _arrowAlreadyShown;

        /// <summary>
        /// Starts with an empty handler, so DiceUsed can be invoked without a null check.
        /// </summary>
        public event Action<int> DiceUsed = a => { };
        public AsyncEvent MaintenanceActivated { get; } = new AsyncEvent();
        public AsyncEvent LastDiceUsed { get; } = new AsyncEvent();
        public AsyncEvent TutorialActivated { get; } = new AsyncEvent();
        public AsyncEvent<IReadOnlyCollection<RewardModel>> CollectMissionRewards { get; } = new AsyncEvent<IReadOnlyCollection<RewardModel>>();

        public AsyncEvent<DiceMetaMinigameModel> MapOpened { get; } = new AsyncEvent<DiceMetaMinigameModel>();

        public AsyncEvent<DiceMetaMinigameModel> GetMinigameDataTriggered { get; } = new AsyncEvent<DiceMetaMinigameModel>();

        public DiceMetaMiniGame(
            DiceMetaMinigameModel miniGameModel,
            IDiceMetaMiniGameView miniGameView,
            IDiceMetaViewsFactory diceMetaViewsFactory,
            Func<IRewardsAnimator, ITileFactory> tileFactoryGenerator,
            IPinMovingStrategyFactory pinMovingStrategyFactory,
            IDicesAnimator dicesAnimator,
            ITilesContext tilesContext,
            IDiceMetaCommunicationService diceMetaCommunicationService,
            IDiceMetaGameSpeedService diceGameSpeedService,
            IMetaChallengeEventProducer metaChallengeEventProducer,
            IDiceMetaSoundPlayer diceMetaSoundPlayer,
            Func<IDiceMetaMiniGameView, IRewardsAnimator> rewardsAnimatorFactory,
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _miniGameView = miniGameView;
            _pinMovingStrategyFactory = pinMovingStrategyFactory;
            _dicesAnimator = dicesAnimator;
            _tilesContext = tilesContext;
            _diceMetaCommunicationService = diceMetaCommunicationService;
            _diceGameSpeedService = diceGameSpeedService;
            _metaChallengeEventProducer = metaChallengeEventProducer;
            _diceMetaSoundPlayer = diceMetaSoundPlayer;
            _rewardsAnimatorFactory = rewardsAnimatorFactory;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            // The view's frame pulse drives every animation and timer started here.
            _framePulse = miniGameView.FramePulse;

            _diceMetaViewsFactory = diceMetaViewsFactory;
            _tileFactoryGenerator = tileFactoryGenerator;
            _minigameModel = miniGameModel;
            // Initial source that the linked sources created in ShowAsync and PlayGameAsync chain
            // onto.
            _endGameTokenSource = new CancellationTokenSource();
            
            _miniGameView.CloseButton.Clicked += OnCloseButtonClicked;
            _miniGameView.HelpButton.Clicked += OnHelpButtonClicked;
            _miniGameView.RollButtonComponent.StopClicked += OnStopAutoClicked;
            _miniGameView.TiersBarComponent.MapClicked += OnMapButtonClicked;
        }

        /// <summary>
        /// The game counts as alive until the current linked source reports cancellation.
        /// </summary>
        private bool IsGameAlive => !StopToken.IsCancellationRequested;
        private CancellationToken StopToken => _endGameTokenSource.Token;

        public Task ShowAsync([NotNull] IViewContext viewContext, IShowingBehavior showingBehavior, CancellationToken token)
        {
            // Links the caller's token with the current stop token, so cancelling either one
            // cancels every flow below that reads StopToken.
            _endGameTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token, StopToken);

            _viewContext = viewContext;
            // The view stays hidden while its parts load in this order and is shown only after the
            // tiles are ready; the background music then starts looping.
            return new Flow(StopToken, "DiceMetaLoadElementsFlow")
                .WithVoid(() => _miniGameView.Visible = false)
                .WithTask(() => ShowInternalAsync(viewContext, showingBehavior, StopToken))
                .WithVoid(InitializeRollButton)
                .WithVoid(InitializePoisonProgress)
                .WithTask(InitializeTiersProgressAsync)
                .WithVoid(InitializeTimer)
                .WithTask(InitializePinAsync)
                .WithTask(InitializeTilesAsync)
                .WithVoid(() => _miniGameView.Visible = true)
                .WithVoid(() => _diceMetaSoundPlayer.PlaySound(BackgroundSoundId, true, false, false))
                .Run();
        }

        /// <summary>
        /// Stops the music and closes the view; the returned task is the modal show task stored in
        /// ShowInternalAsync, so awaiting it waits for the modal to close.
        /// </summary>
        public Task HideAsync()
        {
            _diceMetaSoundPlayer.StopSound(BackgroundSoundId);

            _miniGameView.DoClose(Monosyne.Unit.Nothing);
            return _gameTask;
        }

        public async Task PlayGameAsync(CancellationToken token)
        {
            // Relinks with this method's token, so the loop also ends when the caller cancels.
            _endGameTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token, StopToken);
            
            // Dice count updates are followed only while the loop runs; the handler is removed
            // after the loop exits.
            _metaChallengeEventProducer.Changed += OnMetaChallengePointsUpdated;

            // Each pass waits for a roll, which is skipped in fast mode, and then processes one
            // throw; the loop exits once StopToken is cancelled.
            while (IsGameAlive)
            {
                 await new Flow(StopToken, "DiceMetaMiniGame game main flow")
                    .WithTask(WaitForThrowDiceAsync)
                    .WithTask(ProcessThrowDiceAsync)
                    .Run();
            }

            _metaChallengeEventProducer.Changed -= OnMetaChallengePointsUpdated;
        }

        /// <summary>
        /// Only the new value is used; it overwrites the model's dice count and refreshes the roll
        /// button.
        /// </summary>
        private void OnMetaChallengePointsUpdated(int prevValue, int curValue)
        {
            _minigameModel.ItemsProgressModel.Dice = curValue;
            _miniGameView.RollButtonComponent.SetDiceCount(_minigameModel.ItemsProgressModel.Dice);
        }

        private void OnCloseButtonClicked()
        {
            CompleteMinigame();
        }

        private async void OnMapButtonClicked()
        {
            await MapOpened.Fire(_minigameModel);
        }

        /// <summary>
        /// Top buttons stay disabled while the tutorial event's handlers run and are enabled again
        /// once they finish.
        /// </summary>
        private async void OnHelpButtonClicked()
        {
            _miniGameView.DisableTopButtons();
            await TutorialActivated.Fire();
            _miniGameView.EnableTopButtons();
        }

        /// <summary>
        /// Subscribed to the tile context's pin-jumped event. It advances the lap display and, when
        /// the throw changed the tier, fetches the next tier's data that the tier-complete flow
        /// needs.
        /// </summary>
        private async Task IncreaseLapAsync()
        {
            await _miniGameView.TiersBarComponent.IncreaseLapAsync(_minigameModel.TiersProgress, _minigameModel.TierChanged, StopToken);
            if (!_minigameModel.TierChanged) return;
            await UpdateMinigameDataAsync();
        }

        private void OnStopAutoClicked()
        {
            StopAutoRolls();
        }

        /// <summary>
        /// Long press on roll: fast mode makes SpeedIncreased true, so WaitForThrowDiceAsync stops
        /// waiting for clicks and rolls follow one another automatically.
        /// </summary>
        private void OnAutoOnRollButtonClick()
        {
            _diceMetaSoundPlayer.PlaySound(AutoRollActivateSoundId, false, false, false);

            _diceGameSpeedService.EnableFastMode();
            _miniGameView.DisableTopButtons();
            _miniGameView.PlayButtonBlink();
        }

        /// <summary>
        /// Undoes OnAutoOnRollButtonClick: normal speed, roll button visible again and top buttons
        /// re-enabled.
        /// </summary>
        private void StopAutoRolls()
        {
            _diceMetaSoundPlayer.PlaySound(RollButtonAPickSoundId, false, false, false);
            _diceGameSpeedService.EnableNormalMode();
            _miniGameView.RollButtonComponent.ShowRollButton();
            _miniGameView.EnableTopButtons();
        }

        private void CompleteMinigame()
        {
            // Cancelling ends the main loop and makes every flow that uses StopToken stop.
            _endGameTokenSource.Cancel();
        }

        /// <summary>
        /// Handles one throw: it requests the result, stops on maintenance, updates the model,
        /// animates the dice and pin steps and then handles the last-dice case.
        /// </summary>
        private async Task ProcessThrowDiceAsync()
        {
            _miniGameView.HidePushArrow();
            var t = await GetDiceThrowResultAsync();
            // The request is treated as aborted when it was cancelled or the game ended while it
            // was pending.
            if (t.IsCancelled || !IsGameAlive) return;
            var throwResult = t.Result;

            // A maintenance response fires the event and then ends the game, so no model update or
            // animation happens.
            if (throwResult.IsMaintenancePopupsActive)
            {
                await MaintenanceActivated.Fire();
                CompleteMinigame();
                return;
            }

            UpdateMinigameModel(throwResult);

            // When no dice were thrown, the animations are skipped and MapProgress keeps its old
            // value.
            if (_minigameModel.ThrownDices.Count > 0)
            {
                DiceUsed(_minigameModel.ThrownDices.Count);
                var thrownDiceViewsTask = await _diceMetaViewsFactory.CreateThrowingDiceViewsAsync(_minigameModel.ThrownDices.Count, StopToken);
                // The dice views are built before the throw animation; a cancelled creation stops
                // this throw.
                if (thrownDiceViewsTask.IsCancelled) return;
                var thrownDiceViews = thrownDiceViewsTask.Result;
                await ShowThrownDiceAsync(_minigameModel.ThrownDices, thrownDiceViews);
                if (!IsGameAlive) return;

                // The dice views are passed on so they can be removed during the pin steps.
                await ShowPinStepsAsync(_minigameModel.Steps, _minigameModel.ProcessedTierRewards, thrownDiceViews);
                if (!IsGameAlive) return;

                // MapProgress is moved only after the steps are animated, because
                // ShowPinStepsAsync uses the old value as the start of the first step; the last
                // step's tile becomes the new position.
                _minigameModel.MapProgress = throwResult.Steps.Last().TileIndex;
            }

            // On the last dice, auto rolls are stopped before the event fires, so the roll button
            // and top buttons are usable again.
            if (throwResult.IsLastDiceUsed)
            {
                StopAutoRolls();
                await LastDiceUsed.Fire();
            }
        }

        /// <summary>
        /// The request runs inside a child view context that is disposed when it completes, and it
        /// passes the fast-mode flag. On cancellation it returns a default result, which the caller
        /// checks through IsCancelled.
        /// </summary>
        private async Task<OperationResult<ThrownDiceResultModel>> GetDiceThrowResultAsync()
        {
            using (var viewContext = _viewContext.CreateChild())
            {
                var diceRollResult = await _diceMetaCommunicationService.RequestThrownDiceResultAsync(_diceGameSpeedService.SpeedIncreased, viewContext, StopToken);
                if (diceRollResult.IsCancelled || !IsGameAlive) return new OperationResult<ThrownDiceResultModel>();
                return new OperationResult<ThrownDiceResultModel>(DiceMetaDataConverter.ConvertThrownDiceResponseToModel(diceRollResult.Result));
            }
        }

        /// <summary>
        /// Stores the modal show task for HideAsync, then waits for the view's MiniGameShowed
        /// event; cancellation of that wait is swallowed so this step does not fault the load flow.
        /// </summary>
        private async Task ShowInternalAsync(IViewContext viewContext, IShowingBehavior showingBehavior, CancellationToken token)
        {
            _gameTask = viewContext.ShowModalAsync(_miniGameView, StopToken, showingBehavior);
            try
            {
                await TaskUtils.FromEvent(a => _miniGameView.MiniGameShowed += a, a => _miniGameView.MiniGameShowed -= a, token);
            }
            catch (OperationCanceledException)
            {
            }
        }

        private async Task WaitForThrowDiceAsync()
        {
            if (!_arrowAlreadyShown)
            {
                _arrowAlreadyShown = true;
                _miniGameView.ShowPushArrow();
            }
            // In fast mode nothing is awaited here, so the next throw is requested straight away.
            if (!_diceGameSpeedService.SpeedIncreased)
            {
                _miniGameView.RollButtonComponent.ShowRollButton();
                _miniGameView.RollButtonComponent.EnableRollButton();
                await _miniGameView.WaitForRollButtonClickAsync(StopToken);

                _diceMetaSoundPlayer.PlaySound(RollButtonAPickSoundId, false, false, false);
            }
        }

        /// <summary>
        /// Plays the throw animation first, then lets every tile react to the new model at the same
        /// time.
        /// </summary>
        private async Task ShowThrownDiceAsync(IReadOnlyList<int> dices, IReadOnlyList<IThrowingDiceView> thrownDiceViews)
        {
            await new Flow(StopToken, "DiceMetaMiniGame.ShowThrownDiceAsync:throwing")
                .WithTask(() => _dicesAnimator.GetThrowDicesAction(dices, _miniGameView, thrownDiceViews).StartActionAsync(_framePulse, StopToken))
                .WithTask(() => Task.WhenAll(_tiles.Select(s => s.Value.OnDiceThrownAsync(_minigameModel, StopToken))))
                .Run();
        }

        /// <summary>
        /// Moves the pin one step at a time; each step starts where the previous one ended.
        /// Example: MapProgress 3 and steps to tiles 5 and 8 give the moves 3→5 and 5→8.
        /// </summary>
        private async Task ShowPinStepsAsync(IReadOnlyList<PinStepModel> steps, IReadOnlyList<RewardModel> processedRewards, IThrowingDiceView[] thrownDiceViews)
        {
            for (var i = 0; i < steps.Count; i++)
            {
                var step = steps[i];
                var pinTileIndex = i == 0 ? _minigameModel.MapProgress : steps[i - 1].TileIndex;
                var toTileIndex = step.TileIndex;
                var arrivedTile = _minigameModel.Tiles.FirstOrDefault(t => t.TileIndex == toTileIndex);
                // The step's reward is written into the target tile's model before the move, so
                // the stepped-on handling of that tile can use it.
                if (arrivedTile != null) arrivedTile.Reward = step.Reward;

                // Each step runs in order: tiles are told the move starts, the pin moves with the
                // start tile's strategy, tiles are told it ended, the dice views are removed, the
                // target tile reacts, and then the step delay passes.
                await new Flow(StopToken, $"{nameof(DiceMetaMiniGame)}.{nameof(ShowPinStepsAsync)}:{_minigameModel.ItemsProgressModel.Dice} {i} Step")
                    .WithTask(() => OnStartPinMovingAsync(pinTileIndex, toTileIndex))
                    .WithTask(() => MovePinAsync(pinTileIndex, toTileIndex))
                    .WithTask(() => OnEndPinMovingAsync(pinTileIndex, toTileIndex))
                    .WithTask(() => TryRemoveThrownDiceViewsAsync(thrownDiceViews))
                    .WithTask(() => OnPinSteppedOnTileAsync(toTileIndex))
                    .WithTask(WaitStepEndTimerAsync)
                    .Run();

                // The check follows each step, so a close stops the walk before the next tile.
                if (!IsGameAlive) return;
            }
            
            // After the last step, the tier bar and tier progress are refreshed from the updated
            // model.
            _miniGameView.TiersBarComponent.SetData(_minigameModel);
            InitTierProgress();

            if (!_minigameModel.TierChanged) return;

            // The flag is cleared first, so the tier-complete flow below runs once for this
            // change.
            _minigameModel.TierChanged = false;
            StopAutoRolls();

            _miniGameView.DisableTopButtons();

            // A reward counts as special when its type is not Coins, Credits or Powerups; only
            // then is the music stopped while the rewards are collected and restarted afterwards.
            var areThereSpecialRewards = processedRewards.Any(r => !r.Type.In(RewardType.Coins, RewardType.Credits, RewardType.Powerups));
            var tierCompletePopup = _miniGameView.TierCompletePopupComponent;
            // The popup shows this tier's rewards, animates credits from the current to the next
            // tier's progress, collects the rewards, plays the complete animation and hands the
            // next model to listeners.
            await new Flow(StopToken, "ProcessRewardsFlow")
                .WithTask(() => _setupRewardsComponentCommand.ExecuteAsync(tierCompletePopup.RewardsComponent, _minigameModel.TiersProgress.Rewards, StopToken))
                .WithTask(() => tierCompletePopup.ShowCreditsAnimationAsync(_minigameModel.TiersProgress, _nextTierMinigameModel.TiersProgress, _framePulse))
                .WithVoid(() => _diceMetaSoundPlayer.StopSound(BackgroundSoundId), areThereSpecialRewards)
                .WithTask(() => CollectMissionRewards.Fire(processedRewards))
                .WithVoid(() => _diceMetaSoundPlayer.PlaySound(BackgroundSoundId, true, false, false), areThereSpecialRewards)
                .WithTask(() => tierCompletePopup.ShowCompleteAnimationAsync(_nextTierMinigameModel.TiersProgress, StopToken))
                .WithTask(() => GetMinigameDataTriggered.Fire(_nextTierMinigameModel))
                .Run();
            if (StopToken.IsCancellationRequested) return;

            _miniGameView.EnableTopButtons();
            // From here on the game uses the next tier's model for the bar, the rewards and the
            // progress.
            _minigameModel = _nextTierMinigameModel;
            _miniGameView.TiersBarComponent.SetData(_minigameModel);
            await SetupMinigameRewardsAsync(StopToken);
            if (StopToken.IsCancellationRequested) return;

            InitTierProgress();
            SetProgress();
        }

        /// <summary>
        /// Fills the round rewards component from the current tier's rewards and the event rewards
        /// component from TiersRewardsForMissionBar at index 4, both at the same time.
        /// </summary>
        private Task SetupMinigameRewardsAsync(CancellationToken token) =>
            Task.WhenAll(
                _setupRewardsComponentCommand.ExecuteAsync(
                    _miniGameView.TiersBarComponent.RoundRewardsComponent,
                    _minigameModel.TiersProgress.Rewards, 
                    token),
                _setupRewardsComponentCommand.ExecuteAsync(
                    _miniGameView.TiersBarComponent.EventRewardsComponent,
                    _minigameModel.TiersRewardsForMissionBar[4],
                    token)
            );

        private void InitTierProgress()
        {
            // The progress maximum is tiers times tiles per tier; for example Max 3 and TilesCount
            // 20 give 60.
            _miniGameView.TierProgressComponent.SetData(_minigameModel, _minigameModel.TiersProgress.Max * _minigameModel.TilesCount);
        }

        private async Task TryRemoveThrownDiceViewsAsync(IReadOnlyList<IThrowingDiceView> thrownDiceViews)
        {
            // Nothing to remove when no dice views were created.
            if (thrownDiceViews == null) return;
            await _dicesAnimator.RemoveThrownDicesAction(_miniGameView, thrownDiceViews).StartActionAsync(_framePulse, StopToken);
        }

        /// <summary>
        /// A cancelled delay is swallowed so the step flow ends normally; the caller's IsGameAlive
        /// check then stops the walk.
        /// </summary>
        private async Task WaitStepEndTimerAsync()
        {
            try
            {
                await GameTimer.Wait(_diceGameSpeedService.CorrectDuration(StepDelayMs), _framePulse, StopToken);
            }
            catch (TaskCanceledException)
            {
            }
        }
        
        /// <summary>
        /// Every tile is told about the move, not only the two tiles it involves.
        /// </summary>
        private Task OnStartPinMovingAsync(int currentTileIndex, int nextTileIndex) => Task.WhenAll(_tiles.Select(tileKeyValue => tileKeyValue.Value.OnStartMovingAsync(currentTileIndex, nextTileIndex, StopToken)));

        private Task MovePinAsync(int currentTileIndex, int toTileIndex) => GetPinMovingStrategy(currentTileIndex).MovePinAsync(_miniGameView, _tiles, currentTileIndex, toTileIndex, StopToken);

        private Task OnEndPinMovingAsync(int currentTileIndex, int nextTileIndex) => Task.WhenAll(_tiles.Select(tileKeyValue => tileKeyValue.Value.OnEndMovingAsync(currentTileIndex, nextTileIndex, StopToken)));

        /// <summary>
        /// Only the tile whose key matches the target index reacts to the pin landing.
        /// </summary>
        private Task OnPinSteppedOnTileAsync(int nextTileIndex) => Task.WhenAll(_tiles.Where(tile => tile.Key == nextTileIndex).Select(tile => tile.Value.OnPinSteppedAsync(_minigameModel, StopToken)));

        /// <summary>
        /// Creates the pin, places it on the tile at MapProgress and turns it to the direction the
        /// view gives for that tile.
        /// </summary>
        private async Task InitializePinAsync()
        {
            var pinViewTask = await _diceMetaViewsFactory.CreatePinViewAsync(StopToken);
            // When creation is cancelled, _pinView stays unset and the pin is not placed.
            if(pinViewTask.IsCancelled) return;
            _pinView = pinViewTask.Result;
            _miniGameView.AddPin(_pinView, _miniGameView.GetTile(_minigameModel.MapProgress));
            await _pinView.Turn(_miniGameView.GetPinDirectionByTileIndex(_minigameModel.MapProgress)).StartActionAsync(_framePulse, StopToken);
        }

        private void InitializeRollButton()
        {
            _miniGameView.RollButtonComponent.SetDiceCount(_minigameModel.ItemsProgressModel.Dice);
            // A long press on roll turns on auto rolls through OnAutoOnRollButtonClick.
            _miniGameView.RollButtonComponent.OnRollLongClicked += OnAutoOnRollButtonClick;
        }

        private void InitializeTimer()
        {
            _miniGameView.TimerViewComponent.SetStartTime(_minigameModel.FeatureExpitarionUnixTime, _framePulse);
        }

        private void InitializePoisonProgress()
        {
            _miniGameView.PoisonProgressComponent.Init(_minigameModel.ItemsProgressModel);
        }

        /// <summary>
        /// Sets up the tier bar and its rewards before subscribing to pin jumps, so
        /// IncreaseLapAsync works on an initialised bar.
        /// </summary>
        private async Task InitializeTiersProgressAsync()
        {
            _miniGameView.TiersBarComponent.SetData(_minigameModel);
            await SetupMinigameRewardsAsync(StopToken);
            if (StopToken.IsCancellationRequested) return;

            InitTierProgress();
            SetProgress();
            _tilesContext.OnPinJumpedInEvent.Fired += IncreaseLapAsync;
        }

        /// <summary>
        /// Fetches fresh minigame data after a tier change; a maintenance flag ends the game
        /// instead of storing the next model.
        /// </summary>
        private async Task UpdateMinigameDataAsync()
        {
            var getMiniGameDataResponseTask = await _diceMetaCommunicationService.RequestDiceMetaDataAsync(_viewContext, StopToken);
            if (getMiniGameDataResponseTask.IsCancelled) return;
            
            var diceMetaModel = DiceMetaDataConverter.ConvertGetDataResponseToModel(getMiniGameDataResponseTask.Result);
            if (diceMetaModel.IsMaintanencePopUpActive)
            {
                await MaintenanceActivated.Fire();
                CompleteMinigame();
                return;
            }

            _nextTierMinigameModel = diceMetaModel.MinigameModel;
            // The next tier's tile models are pushed into the existing tile objects, so the board
            // is not rebuilt.
            UpdateTiles(_nextTierMinigameModel.Tiles);
        }

        private void UpdateTiles(List<DiceTileModel> tiles)
        {
            // Each tile model's TileIndex must already be a key in _tiles, otherwise the indexer
            // throws KeyNotFoundException.
            foreach (var t in tiles)
            {
                _tiles[t.TileIndex].TileModel = t;
            }
        }

        private Task InitializeTilesAsync()
        {
            // One rewards animator is built for the view and shared by the tile factory that
            // creates every tile.
            var tileFactory = _tileFactoryGenerator(_rewardsAnimatorFactory(_miniGameView));
            foreach (var t in _minigameModel.Tiles)
            {
                var tileResult = tileFactory.Create(_miniGameView, t);
                // Only creations that completed at once are added; a duplicate TileIndex would
                // make Dictionary.Add throw.
                if (tileResult.IsCompleted) _tiles.Add(t.TileIndex, tileResult.Result);
            }
            // The tiles run their show handling at the same time, and the load flow waits for all
            // of them.
            return Task.WhenAll(_tiles.Select(tile => tile.Value.OnShowAsync(StopToken)));
        }

        /// <summary>
        /// The tile the pin starts on may supply its own moving strategy; otherwise the default
        /// jumping-on-cells strategy is created.
        /// </summary>
        private IPinMovingStrategy GetPinMovingStrategy(int currentTileIndex)
        {
            ITile tile;
            IPinMovingStrategy movingStrategy;
            if(_tiles.TryGetValue(currentTileIndex, out tile))
            {
                if (tile.TryGetMovingStrategy(out movingStrategy)) return movingStrategy;
            }
            return _pinMovingStrategyFactory.Create(PinMovingStrategyType.JumpingOnCells);
        }

        private void UpdateMinigameModel(ThrownDiceResultModel throwResult)
        {
            // The change in dice count plus one for the dice just used; for example 10 dice before
            // and 9 after gives 0, and 10 before and 12 after gives 3.
            _minigameModel.DiceChange = throwResult.ItemsProgressModel.Dice - _minigameModel.ItemsProgressModel.Dice + 1;
            _minigameModel.ProcessedTierRewards = throwResult.ProcessedTierRewards;
            _minigameModel.ProcessedRewards = throwResult.ProcessedRewards;
            _minigameModel.Steps = throwResult.Steps;
            _minigameModel.ThrownDices = throwResult.Dices;
            _minigameModel.ItemsProgressModel = throwResult.ItemsProgressModel;
            _minigameModel.TierChanged = throwResult.TierChanged;
        }
        
        /// <summary>
        /// Converts the board position into overall progress: the first step's tile, or MapProgress
        /// when Steps is null, plus TilesCount for each completed tier. Example: tile 5, TilesCount
        /// 20, tier value 2 gives 45.
        /// </summary>
        private void SetProgress()
        {
            var tileIndex = _minigameModel.Steps?[0].TileIndex ?? _minigameModel.MapProgress;
            if (_minigameModel.TiersProgress.Value > 0)
            {
                tileIndex += _minigameModel.TilesCount * _minigameModel.TiersProgress.Value;
            }
            // ReSharper disable once PossibleNullReferenceException
            _miniGameView.TierProgressComponent.SetProgress(tileIndex);
        }
    }
}
