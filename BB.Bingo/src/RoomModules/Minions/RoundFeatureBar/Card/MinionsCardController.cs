/*
 * Drives the minions overlay on one bingo card. On start it creates an over-card view, and only if
 * that succeeds does it build the actions handler and the progress-bar unit and subscribe to
 * server step, progress and release messages, to creature deaths, bingo calls, round end and
 * freeze detection. Progress updates and creature releases run one after another through a shared
 * release queue, while creature steps use their own step queue. A counter of creatures on the card
 * is checked against the configured maximum to show and hide the generator's limit state. Bingo
 * calls and round end cancel the animation tokens that both queues and all animations run on.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Common.Utils;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Modules.Features.FreezeDetector;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.Minions.Common;
using BB.Bingo.RoomModules.Minions.Common.Communication.Services;
using BB.Bingo.RoomModules.Minions.Common.Models;
using BB.Bingo.RoomModules.Minions.Common.Models.Actions;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.ActionsHandler;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views;
using BB.Controllers;
using BB.Logging;
using BB.Utils;
using Core;
using Core.Utils;
using XLog;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Card
{
    /// <summary>
    /// One instance serves a single card, and every handler that receives a card id returns early
    /// unless it matches this card's id.
    /// </summary>
    internal class MinionsCardController : ControllerBase
    {
        private static readonly Logger Log = XLog.LogManager.Default.GetLogger(nameof(MinionsCardController), LogCategory.Bingo);

        /// <summary>
        /// Per-card inputs: the card, the progress-bar config whose BarSize sets the starting bar
        /// size, and the creature limit that the counter is compared against.
        /// </summary>
        public class Parameters
        {
            public readonly IBingoCard BingoCard;
            public readonly MinionsProgressBarConfigModel ProgressBarConfig;
            public readonly int MaxCreatures;

            public Parameters(IBingoCard bingoCard, MinionsProgressBarConfigModel progressBarConfig, int maxCreatures)
            {
                BingoCard = bingoCard;
                ProgressBarConfig = progressBarConfig;
                MaxCreatures = maxCreatures;
            }
        }

        private readonly ICardView _cardView;
        private readonly IBingoCard _bingoCard;
        private readonly IMinionsViewsFactory _minionsViewsFactory;
        private readonly MinionsProgressBarConfigModel _progressBarConfig;
        private readonly IMinionsCommunicationService _minionsCommunicationService;
        private readonly MinionsConfig _config;
        private readonly MinionsEventAggregator _minionsEventAggregator;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IRoundFreezeDetector _roundFreezeDetector;
        private readonly IBingoSoundPlayer _soundPlayer;
        private readonly int _maxCreatures;
        /// <summary>
        /// Called only after the over-card view exists, because the handler is built around that
        /// view.
        /// </summary>
        private readonly Func<IMinionsOverCardView, IBingoCard, IMinionsActionsHandler> _actionHandlerFunc;
        /// <summary>
        /// Builds the progress unit from the generator component, the starting bar size and the
        /// progress speed from config.
        /// </summary>
        private readonly Func<IMinionsGeneratorComponent, int, float, IMinionsCardGeneratorUnit> _cardProgressBarComponentFunc;
        
        private IMinionsOverCardView _minionsOverCardView;
        private IMinionsActionsHandler _actionsHandler;
        private IMinionsCardGeneratorUnit _cardProgressBarComponent;
        /// <summary>
        /// Step actions get their own queue, so creature movement never waits behind progress or
        /// release animations.
        /// </summary>
        private ActionsExecutionQueue _stepActionsQueue;
        /// <summary>
        /// Shared by progress updates and release flows, so a release's fill-to-max starts only
        /// after earlier progress additions have been queued ahead of it.
        /// </summary>
        private ActionsExecutionQueue _releaseActionsQueue;
        /// <summary>
        /// Creatures currently on the card. It goes up when a release starts and down on each
        /// death, and it is compared to _maxCreatures only by equality.
        /// </summary>
        private int _creaturesCounter;
        /// <summary>
        /// Built from StopToken; cancelled on a death at the limit so the limit-state animation
        /// awaited in ShowGeneratorReleaseAsync stops early.
        /// </summary>
        private RepeatableLinkedCancellationTokenSource _dieCreatureTokenSource;
        /// <summary>
        /// Linked to StopToken, so stopping the controller also cancels every queued and running
        /// animation; bingo and round end cancel it directly.
        /// </summary>
        private CancellationTokenSource _stopAnimationTokenSource;
        private CancellationToken _stopAnimationToken;
        /// <summary>
        /// Each flag is read when the queued work actually runs, not when the message arrives,
        /// because the queued lambdas read the field at that time.
        /// </summary>
        private bool _isStepFastMode;
        private bool _isReleaseFastMode;
        
        public MinionsCardController(
            Parameters parameters,
            IMinionsCommunicationService minionsCommunicationService,
            IMinionsViewsFactory minionsViewsFactory,
            IMinionsInfoProvider minionsInfoProvider,
            MinionsEventAggregator minionsEventAggregator,
            IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
            BingoEventAggregator bingoEventAggregator,
            Func<IMinionsOverCardView, IBingoCard, IMinionsActionsHandler> actionHandlerFunc,
            Func<IMinionsGeneratorComponent, int, float, IMinionsCardGeneratorUnit> cardProgressBarComponentFunc,
            IRoundFreezeDetector roundFreezeDetector)
        {
            _minionsViewsFactory = minionsViewsFactory;
            _config = minionsInfoProvider.Config;
            _bingoEventAggregator = bingoEventAggregator;
            _minionsEventAggregator = minionsEventAggregator;
            _actionHandlerFunc = actionHandlerFunc;
            _cardProgressBarComponentFunc = cardProgressBarComponentFunc;
            _roundFreezeDetector = roundFreezeDetector;
            
            _bingoCard = parameters.BingoCard;
            _cardView = _bingoCard.View;
            _progressBarConfig = parameters.ProgressBarConfig;
            _minionsCommunicationService = minionsCommunicationService;
            _maxCreatures = parameters.MaxCreatures;
            _soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.Minions);
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// The view is assigned only after a successful creation, so null means the feature never
        /// started; OnStart and OnStop then skip all wiring.
        /// </summary>
        private bool OverCardViewIsActive => _minionsOverCardView != null;
        
        protected override void OnInitialize()
        {
        }
        
        /// <summary>
        /// Nothing is subscribed until the view creation await finishes, and if the view could not
        /// be made, the controller stays passive.
        /// </summary>
        protected override async void OnStart()
        {
            await ShowFeatureOverNumAsync();

            if (OverCardViewIsActive)
            {
                // The tokens are created before the queues because both queues are constructed
                // with _stopAnimationToken.
                _dieCreatureTokenSource = new RepeatableLinkedCancellationTokenSource(StopToken);
                _stopAnimationTokenSource =CancellationTokenSource.CreateLinkedTokenSource(StopToken);
                _stopAnimationToken = _stopAnimationTokenSource.Token;

                _actionsHandler = _actionHandlerFunc(_minionsOverCardView, _bingoCard);
                _cardProgressBarComponent = _cardProgressBarComponentFunc(
                    _minionsOverCardView.GeneratorComponent,
                    _progressBarConfig.BarSize,
                    _config.ProgressUpdateSpeed);
                _stepActionsQueue = new ActionsExecutionQueue(_stopAnimationToken);
                _releaseActionsQueue = new ActionsExecutionQueue(_stopAnimationToken);
            
                _bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnBingoCalled);
                _bingoEventAggregator.Service.BadBingoCalled.Subscribe(OnBingoCalled);
                _bingoEventAggregator.Service.LateBingoCalled.Subscribe(OnBingoCalled);
                _bingoEventAggregator.Service.UserRoundEnded.Subscribe(OnRoundEnded);
                _minionsCommunicationService.ProgressBarUpdate.SubscribeWithReplay(
                    OnProgressBarUpdate);
                _minionsCommunicationService.CreatureReleased.SubscribeWithReplay(
                    OnCreatureReleased);
                _minionsCommunicationService.CreaturesStepReceived.Subscribe(OnCreaturesStepReceived);
                _minionsEventAggregator.CreatureDie.Subscribe(OnDieCreature);
                _roundFreezeDetector.FreezeOccured += OnFreezeOccured;
                _roundFreezeDetector.FreezeReleased += OnFreezeReleased;
            }
        }

        /// <summary>
        /// Mirrors OnStart's guard. It also removes the ExecutionCompleted handlers that
        /// OnFreezeReleased may have added; removing a handler that was never added has no effect
        /// on a C# event.
        /// </summary>
        protected override void OnStop()
        {
            if (OverCardViewIsActive)
            {
                _minionsCommunicationService.ProgressBarUpdate.Unsubscribe(OnProgressBarUpdate);
                _minionsCommunicationService.CreatureReleased.Unsubscribe(OnCreatureReleased);
                _minionsCommunicationService.CreaturesStepReceived.Unsubscribe(OnCreaturesStepReceived);
                _minionsEventAggregator.CreatureDie.Unsubscribe(OnDieCreature);
                _roundFreezeDetector.FreezeOccured -= OnFreezeOccured;
                _roundFreezeDetector.FreezeReleased -= OnFreezeReleased;
                _stepActionsQueue.ExecutionCompleted -= OnStepExecutionCompleted;
                _releaseActionsQueue.ExecutionCompleted -= OnReleaseExecutionCompleted;
                _bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnBingoCalled);
                _bingoEventAggregator.Service.BadBingoCalled.Unsubscribe(OnBingoCalled);
                _bingoEventAggregator.Service.LateBingoCalled.Unsubscribe(OnBingoCalled);
                _bingoEventAggregator.Service.UserRoundEnded.Unsubscribe(OnRoundEnded);
                _dieCreatureTokenSource.Dispose();
                _stopAnimationTokenSource.Dispose();
            }
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Flattens this card's creature actions from every card entry in the message. For example,
        /// a message with entries for cards 3 and 5 gives the controller for card 5 only entry 5's
        /// actions. A message with none for this card returns before logging.
        /// </summary>
        private async void OnCreaturesStepReceived(MinionsStepModel model)
        {
            var cardsActionsModel = model.CardsActions
               .Where(w => w.CardId == _bingoCard.Id)
               .SelectMany(s => s.CreatureActions)
               .ToList();

            if (cardsActionsModel.IsNullOrEmpty())
            {
                return;
            }
                        
            Log.Info($"Creature step message received. CardId {_bingoCard.Id}.");
            
            await _stepActionsQueue.EnqueueAndExecuteAsync(
                () => _actionsHandler.HandleAsync(cardsActionsModel, _isStepFastMode, _stopAnimationToken));
            
            Log.Info($"Creature step message handled. CardId {_bingoCard.Id}.");
        }

        /// <summary>
        /// Uses StopToken because no animation token exists yet. If creation was cancelled or the
        /// controller died during the await, any created view is disposed and _minionsOverCardView
        /// stays null.
        /// </summary>
        private async Task ShowFeatureOverNumAsync()
        {
            var createFeatureViewResult = await _minionsViewsFactory.CreateOverCardViewAsync(StopToken);
            if (createFeatureViewResult.IsCancelled || IsControllerDead)
            {
                createFeatureViewResult.DisposeIfCompleted();
                return;
            }
            
            _minionsOverCardView = createFeatureViewResult.Result;
            _cardView.OverNumPlaceholder.AddChild(_minionsOverCardView);
        }

        /// <summary>
        /// Queued on the release queue, so the added progress animates only after any release flow
        /// ahead of it finishes.
        /// </summary>
        private async void OnProgressBarUpdate(MinionsProgressBarUpdateModel model)
        {
            if (_bingoCard.Id != model.CardId)
            {
                return;
            }
            
            Log.Info($"Progress bar update message received. CardId {_bingoCard.Id}.");
            
            await _releaseActionsQueue.EnqueueAndExecuteAsync(() =>
                _cardProgressBarComponent.AddProgressAsync(model.Amount, _stopAnimationToken));
        }

        /// <summary>
        /// The release flow first fills the bar to 100%, then starts the creature animation, then
        /// runs the generator release. ShowCreatureRelease is async void passed to WithVoid, so the
        /// flow does not wait for it, and the creature animation overlaps the generator release.
        /// </summary>
        private async void OnCreatureReleased(MinionsReleaseModel model)
        {
            if (model.CardId != _bingoCard.Id)
            {
                return;
            }
            
            Log.Info($"Creature release message received. Card id {_bingoCard.Id}, creature id {model.CreatureId}.");

            await _releaseActionsQueue.EnqueueAndExecuteAsync(() => 
                new Flow(_stopAnimationToken, "CreatureReleaseFlow")
                    .WithTask(() => _cardProgressBarComponent.FillBarToMaxAsync(_stopAnimationToken))
                    .WithVoid(() =>ShowCreatureRelease(model.CreatureId, model.SquareIndex, model.CardId))
                    .WithTask(() => ShowGeneratorReleaseAsync(
                        model.IsCoolDownActive,
                        model.CoolDownLength,
                        model.BarSize,
                        model.CardId,
                        model.ExtraAmount))
                    .Run());
        }

        /// <summary>
        /// Both streams switch to fast animations at once when a freeze is detected.
        /// </summary>
        private void OnFreezeOccured()
        {
            _isStepFastMode = true;
            _isReleaseFastMode = true;
        }

        /// <summary>
        /// The flags are not cleared here. Each one stays set until its own queue next raises
        /// ExecutionCompleted, so the step and release streams leave fast mode independently.
        /// </summary>
        private void OnFreezeReleased()
        {
            _stepActionsQueue.ExecutionCompleted += OnStepExecutionCompleted;
            _releaseActionsQueue.ExecutionCompleted += OnReleaseExecutionCompleted;
        }
        
        /// <summary>
        /// Removes itself, so only the first completion after a freeze release turns fast mode off.
        /// </summary>
        private void OnReleaseExecutionCompleted()
        {
            _releaseActionsQueue.ExecutionCompleted -= OnReleaseExecutionCompleted;
            _isReleaseFastMode = false;
        }

        private void OnStepExecutionCompleted()
        {
            _stepActionsQueue.ExecutionCompleted -= OnStepExecutionCompleted;
            _isStepFastMode = false;
        }

        /// <summary>
        /// ShowCreatureRelease has already incremented the counter before its first await, so this
        /// check includes the creature just released. For example, with a limit of 3, the third
        /// release finds 3 == 3 and plays the limit state. That animation uses the death token, so
        /// a death cancels it.
        /// </summary>
        private async Task ShowGeneratorReleaseAsync(bool isCoolDownActive, int coolDownLength, int newBarSize, int cardId, int extraAmount)
        {
            if (_creaturesCounter == _maxCreatures)
            {
                await _minionsOverCardView.GeneratorComponent.ShowLimitStateAsync(_dieCreatureTokenSource.Token);
                // The looping limit state is shown only while the card still holds the maximum.
                if (_stopAnimationToken.IsCancellationRequested)
                {
                    return;
                }
                if (_creaturesCounter == _maxCreatures)
                {
                    _minionsOverCardView.GeneratorComponent.ShowLoopLimitState();
                }
            }
            
            // After the limit handling, the generator release plays: the release and delay states,
            // then the bar reset, then the switch to the new bar size.
            await _cardProgressBarComponent.ShowGeneratorReleaseAsync(
                isCoolDownActive,
                coolDownLength,
                newBarSize,
                _stopAnimationToken);
            
            if (_stopAnimationToken.IsCancellationRequested)
            {
                return;
            }
            // The unlock confirmation goes to the server only when the animation was not
            // cancelled.
            _minionsCommunicationService.SendProgressBarUnlockConfirm(cardId);
            
            // ExtraAmount is applied after the reset, so it fills the new bar measured against
            // newBarSize.
            if (extraAmount > 0)
            {
                await _cardProgressBarComponent.AddProgressAsync(extraAmount, _stopAnimationToken);
            }
        }

        /// <summary>
        /// The counter is incremented before the first await. It stays incremented even if view
        /// creation is then cancelled.
        /// </summary>
        private async void ShowCreatureRelease(int creatureId, int squareIndex, int cardId)
        {
            _creaturesCounter++;
            var createCreatureViewResult = await _minionsViewsFactory.CreateCreatureViewAsync(_stopAnimationToken);
            if (createCreatureViewResult.IsCancelled || _stopAnimationToken.IsCancellationRequested)
            {
                createCreatureViewResult.DisposeIfCompleted();
                return;
            }
            
            var creatureView = createCreatureViewResult.Result;
            // The fast-mode flag is read here, after the view has been created, so a freeze that
            // starts during creation already shortens this release.
            var duration = _isReleaseFastMode ? _config.FastCreatureReleaseDurationMs : _config.CreatureReleaseDurationMs;
            
            _soundPlayer.PlaySound("sound_minion_release");
            await _minionsOverCardView.ShowCreatureReleaseAsync(
                creatureView,
                creatureId,
                squareIndex,
                duration,
                _isReleaseFastMode,
                _stopAnimationTokenSource.Token);

            if (_stopAnimationToken.IsCancellationRequested)
            {
                return;
            }
            // The release confirmation is sent only after the creature animation finishes
            // uncancelled.
            _minionsCommunicationService.SendCreatureReleaseConfirm(cardId, creatureId);
        }

        /// <summary>
        /// If the card was at the limit, the death first cancels the running limit animation and
        /// hides the limit state, then decrements. For example, with a limit of 3, the counter goes
        /// from 3 to 2 and the loop shown in ShowGeneratorReleaseAsync is removed.
        /// </summary>
        private void OnDieCreature(int cardId)
        {
            if (cardId != _bingoCard.Id)
            {
                return;
            }

            if (_creaturesCounter == _maxCreatures)
            {
                _dieCreatureTokenSource.Cancel();
                _minionsOverCardView.GeneratorComponent.HideLimitState();
            }

            _creaturesCounter--;
        }

        /// <summary>
        /// A bingo on this card stops all queued and running animations, including the limit
        /// animation, so later queued work is cancelled too.
        /// </summary>
        private void OnBingoCalled(BingoCallResultDataModel model)
        {
            if (_bingoCard.Id != model.cardId)
            {
                return;
            }
            
            _stopAnimationTokenSource.Cancel();
            _dieCreatureTokenSource.Cancel();
        }

        /// <summary>
        /// Not filtered by card id: the end of the round cancels this card's animations, and each
        /// cancel runs only if it has not already been requested.
        /// </summary>
        private void OnRoundEnded(BingoRewardsDataModel model)
        {
            if (!_stopAnimationTokenSource.IsCancellationRequested)
            {
                _stopAnimationTokenSource.Cancel();
            }
            
            if (!_dieCreatureTokenSource.Token.IsCancellationRequested)
            {
                _dieCreatureTokenSource.Cancel();
            }
        }
    }
}
