/*
 * Loads the cards module and moves the cards through a duel. Loading first creates the
 * communicator controller that sends bingo and daub requests, then continues the base module load.
 * On each duel loading message it registers flow steps: during the countdown it adds the card
 * controllers and shows the cards, and when the duel finishes it announces the winner and removes
 * the cards. Card updates from the server are converted, checked against the balls pushed so far,
 * applied to the stored card and raised as a user or opponent card update.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.EventBus;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Controllers.Events;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Flow;
using BB.Features.Pvp.Duel.Modules.BallPanel;
using BB.Features.Pvp.Duel.Modules.Cards.Events;
using BB.MonosyneExt;
using BB.Utils;
using XLog;

namespace BB.Features.Pvp.Duel.Modules.Cards.Controllers
{
    internal class PvpCardsModuleController : PvpModuleController<IPvpCardsModuleInfoProvider>
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(PvpCardsModuleController));

        private readonly ICreateControllerCommand           _createControllerCommand;
        private readonly IPvpCardControllerFactory          _cardControllerFactory;
        private readonly PvpEventAggregator                 _eventAggregator;
        private readonly IPvpDuelEventBus                   _duelEventBus;
        private readonly IPvpCardConverter                  _cardConverter;
        private readonly IPvpDuelFlowBuilder                _duelFlowBuilder;
        private readonly IPvpDataContext                    _dataContext;
        private readonly PvpCardsEventAggregator            _cardsEventAggregator;
        private readonly IPvpBallCaller                     _ballCaller;

        /// <summary>
        /// Controllers from the last AddCards call, kept so RemoveCards removes exactly those; null
        /// before any cards were added.
        /// </summary>
        private ControllerBase[] _cardControllers;

        public PvpCardsModuleController(PvpEventAggregator eventAggregator, IPvpDuelEventBus duelEventBus,
            IPvpCardControllerFactory cardControllerFactory, IPvpAssetsLoader assetsLoader,
            IPvpCardConverter cardConverter, IPvpCardsModuleInfoProvider infoProvider,
            ICreateControllerCommand createControllerCommand, IPvpDuelFlowBuilder duelFlowBuilder, IPvpDataContext dataContext, PvpCardsEventAggregator cardsEventAggregator, IPvpBallCaller ballCaller) : base(assetsLoader, infoProvider)
        {
            _eventAggregator        = eventAggregator;
            _duelEventBus           = duelEventBus;
            _cardControllerFactory  = cardControllerFactory;
            _cardConverter          = cardConverter;
            _createControllerCommand = createControllerCommand;
            _duelFlowBuilder        = duelFlowBuilder;
            _dataContext            = dataContext;
            _cardsEventAggregator   = cardsEventAggregator;
            _ballCaller             = ballCaller;
        }

        /// <summary>
        /// Card updates and the duel loading message are the only bus messages this module handles.
        /// </summary>
        protected override IDisposable[] SubscribeForMessages()
        {
            return new IDisposable[]
            {
                _duelEventBus.SubscribeCallback<PvpUpdatedCardDto>(OnCardsUpdated),
                _duelEventBus.SubscribeCallback<PvpDuelLoadingEvent>(OnDuelLoading)
            };
        }

        protected override async Task<PvpModuleOperationResult> OnLoadInternalAsync()
        {
            var communicatorResult = await _createControllerCommand.CreateControllerAsync<PvpCardsCommunicatorController>(null, ViewContext, Canvas);

            // A cancelled creation, or a controller that ended during the await, stops loading
            // here: the result is disposed, an error is logged and Canceled is returned without
            // running the base load.
            if (communicatorResult.IsCancelled || IsControllerDead)
            {
                communicatorResult.DisposeIfCompleted();
                Log.Error($"Couldn't create {nameof(PvpCardsCommunicatorController)}");
                return PvpModuleOperationResult.Canceled;
            }
            
            AddController(communicatorResult.Result);

            return await base.OnLoadInternalAsync();
        }

        private void OnDuelLoading(PvpDuelLoadingEvent _)
        {
            // Each loading message registers all four steps again; the priority values decide
            // where they sit in the countdown and finished flows.
            _duelFlowBuilder.DuelCountdownFlowBuilder.WithVoid(AddCards, PvpDuelCountdownFlowStepPriority.AddCards);
            _duelFlowBuilder.DuelCountdownFlowBuilder.WithTask(ShowCardsAsync, PvpDuelCountdownFlowStepPriority.ShowCards);

            _duelFlowBuilder.DuelFinishedFlowStepBuilder.WithTask(ShowWinnerAsync, PvpDuelFinishedFlowStepPriority.ShowWinner);
            _duelFlowBuilder.DuelFinishedFlowStepBuilder.WithVoid(RemoveCards, PvpDuelFinishedFlowStepPriority.RemoveCards);
        }

        /// <summary>
        /// Raises nothing when the duel hides bingo indication. Otherwise a win by the current user
        /// raises GoodBingoCalled, which keeps the bingo button blocked. Any other winner raises
        /// OpponentBingoCalled, which the opponent animations controller plays.
        /// </summary>
        private Task ShowWinnerAsync(PvpDuelFlowContext context, System.Threading.CancellationToken token)
        {
            if (!_dataContext.Event.CurrentDuel.ShowBingoIndication)
            {
                return Task.CompletedTask;
            }
            
            if (!_dataContext.Event.CurrentDuel.Winner.IsCurrentUser)
            {
                return _eventAggregator.Duel.OpponentBingoCalled.RaiseAsync();
            }

            return _eventAggregator.Duel.GoodBingoCalled.RaiseAsync();
        }

        private void AddCards(PvpDuelFlowContext context, System.Threading.CancellationToken token)
        {
            // Every card expands into its controllers; for example, one user card and one opponent
            // card give 4 + 2 = 6 controllers, all passed to AddController.
            _cardControllers = InfoProvider.Cards.Cards
                .SelectMany(c => _cardControllerFactory.Create(c, context.DuelView, ViewContext)).ToArray();

            _cardControllers.ForEach(AddController);
        }

        private Task ShowCardsAsync(PvpDuelFlowContext context, System.Threading.CancellationToken token)
        {
            return _cardsEventAggregator.ShowCardsRequested.RaiseAsync();
        }

        private void RemoveCards(PvpDuelFlowContext context, System.Threading.CancellationToken token)
        {
            // The null check covers a finished flow reached without AddCards having run.
            _cardControllers?.ForEach(c => this.RemoveIfNotNull(c, true));
        }

        /// <summary>
        /// Updates for a user with no stored card are logged and dropped. A valid card's update is
        /// applied even when validation reports a problem, and the update event is raised without
        /// being awaited.
        /// </summary>
        private void OnCardsUpdated(PvpUpdatedCardDto dto)
        {
            var updatedCardModel = _cardConverter.ToUpdatedCardModel(dto);
            if (!InfoProvider.Cards.TryGetCard(updatedCardModel.UserId, out var card))
            {
                Log.Error("Couldn't update squares on card of user " + updatedCardModel.UserId);
                return;
            }
            
            // Validation must run before UpdateSquares, because it compares each incoming square
            // with the square still on the card.
            ValidateCardUpdate(card, updatedCardModel.UpdatedSquaresCollections);
            card.UpdateSquares(updatedCardModel.UpdatedSquaresCollections);

            (updatedCardModel.IsUserCard ? _eventAggregator.Duel.UserCardUpdated : _eventAggregator.Duel.OpponentCardUpdated)
                .RaiseAsync(updatedCardModel);
        }

        private void ValidateCardUpdate(Communication.Models.PvpCardModel card, System.Collections.Generic.IReadOnlyList<Communication.Models.PvpUpdatedSquaresCollectionModel> updatedCardUpdatedSquaresCollections)
        {
            updatedCardUpdatedSquaresCollections.ForEach(col =>
            {
                col.Squares.ForEach(square =>
                {
                    ValidateSquare(card, square);
                });
            });
        }

        /// <summary>
        /// Reports a square that the update daubs while the card still shows it unmarked and its
        /// ball has not been pushed. Example: square 7 holds ball 42 with no modifier, the update
        /// marks it Daub and ball 42 was not pushed, so an event carrying the user id, 7 and 42 is
        /// raised; if the square was already marked or ball 42 was pushed, nothing happens.
        /// </summary>
        private void ValidateSquare(Communication.Models.PvpCardModel card, Communication.Models.PvpSquareModel square)
        {
            var currentCardSquare = card.FindSquareByIndex(square.Index);
            if (   square.Modifier.Type == Communication.Models.PvpSquareModifier.Daub
                && currentCardSquare.Modifier.Type == Communication.Models.PvpSquareModifier.None
                && !_ballCaller.IsBallPushed(currentCardSquare.BallNumber))
            {
                _duelEventBus.Raise(new PvpInvalidCardUpdateReceivedEvent(card.UserId, square.Index, currentCardSquare.BallNumber));
            }
        }
    }
}
