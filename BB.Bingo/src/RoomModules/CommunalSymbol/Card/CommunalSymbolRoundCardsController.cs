/*
 * Tracks the round's bingo cards for the communal symbol mode and reacts to shifting effects.
 * OnStart subscribes to card loading, shifting requests and shifting completion, and publishes a
 * "bingo_cancelled" event source in the observable repository; OnStop undoes each of these steps.
 * When cards load, each one is cast to the communal symbol card type and gets its own child card
 * controller. A shifting request updates cell indexes on active cards and resets bingo buttons and
 * raises bingo_cancelled where the effect requires it. It then asks the symbol to fly to those
 * cards, and once shifting finishes all cards are sent in an update request.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Common.Communication;
using BB.Bingo.RoomModules.CommunalSymbol.Common;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Communication.Services;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Commands;
using BB.Controllers;
using BB.Utils;
using Core.Events;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card
{
    internal class CommunalSymbolRoundCardsController : ControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ICommunalSymbolCommunicationService _communalSymbolCommunicationService;
        private readonly CommunalSymbolEventAggregator _communalSymbolEventAggregator;
        private readonly IBingoCardsCommunicationService _bingoCardsCommunicationService;
        private readonly IBingoDataObservableRepository _bingoDataObservableRepository;

        /// <summary>
        /// Assigned by OnBingoCardsLoaded and null until the first load, a state that
        /// OnShowShiftingEffectRequested reports as a room error.
        /// </summary>
        private IReadOnlyList<ICommunalSymbolBingoCard> _cards;

        /// <summary>
        /// Created anew on each OnStart and exposed through the repository under "bingo_cancelled".
        /// </summary>
        private EventSource _bingoCancelledEventSource;

        public CommunalSymbolRoundCardsController(
            BingoEventAggregator bingoEventAggregator,
            ICreateControllerCommand createControllerCommand,
            ICommunalSymbolCommunicationService communalSymbolCommunicationService,
            CommunalSymbolEventAggregator communalSymbolEventAggregator,
            IBingoCardsCommunicationService bingoCardsCommunicationService,
            IBingoDataObservableRepository bingoDataObservableRepository)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _createControllerCommand = createControllerCommand;
            _communalSymbolCommunicationService = communalSymbolCommunicationService;
            _communalSymbolEventAggregator = communalSymbolEventAggregator;
            _bingoCardsCommunicationService = bingoCardsCommunicationService;
            _bingoDataObservableRepository = bingoDataObservableRepository;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _communalSymbolCommunicationService.ShowShiftingEffectRequested += OnShowShiftingEffectRequested;
            _communalSymbolEventAggregator.CardsShiftingFinished.Subscribe(OnCardsShiftingFinished);

            _bingoCancelledEventSource = new EventSource();
            // The key must match the one removed in OnStop.
            _bingoDataObservableRepository.Add("bingo_cancelled", new ObservableItem<EventSource>(_bingoCancelledEventSource));
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
            _communalSymbolCommunicationService.ShowShiftingEffectRequested -= OnShowShiftingEffectRequested;
            _communalSymbolEventAggregator.CardsShiftingFinished.Unsubscribe(OnCardsShiftingFinished);
            _bingoDataObservableRepository.Remove("bingo_cancelled");
        }

        protected override void OnDispose()
        {
        }

        private void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            // Every loaded card is cast, so a card that does not implement
            // ICommunalSymbolBingoCard throws InvalidCastException here.
            _cards = cards.SelectArray(card => (ICommunalSymbolBingoCard)card);
            
            foreach (var card in _cards)
            {
                var cardControllerParameters = new CommunalSymbolCardController.Parameters(card);
                // Each card gets its own controller, created with this controller passed as the
                // owner.
                _createControllerCommand.CreateAndAddController<CommunalSymbolCardController,
                    CommunalSymbolCardController.Parameters>(this, cardControllerParameters);
            }
        }
        
        private void OnShowShiftingEffectRequested(CommunalSymbolShiftingEffectModel shiftingEffectModel)
        {
            // A shift that arrives before cards are loaded raises a RoomError and never requests
            // the symbol flight.
            if (_cards.IsNullOrEmpty())
            {
                _bingoEventAggregator.Room.RoomError.Raise(new BB.Bingo.Common.Exception.BingoGameException("Cards not loaded!"));
                return;
            }
            
            var cardEffectModels = shiftingEffectModel.CardEffectModels;
            // The list is sized for all effects, but only effects for active cards are added to
            // it.
            var activeCardEffectModelsCollection = new List<CommunalSymbolCardEffectModel>(cardEffectModels.Count);
            foreach (var cardEffectModel in cardEffectModels)
            {
                // First throws if an effect names a card id that is not among the loaded cards.
                var card = _cards.First(x => x.Id == cardEffectModel.CardId);
                // Inactive cards are skipped entirely, so their indexes stay unchanged and no
                // symbol flies to them; for example, three effects with one inactive card produce
                // two entries.
                if (card.IsActive)
                {
                    card.UpdateCellIndexes(cardEffectModel);
                    
                    if (cardEffectModel.IsBingoCancelled)
                    {
                        // Only views that support a bingo button are reset, but the event is
                        // raised once for every active card whose bingo was cancelled.
                        if (card.View.IsBingoButtonSupported)
                        {
                            card.View.BingoButtonView.ToRegularState();
                        }
                            
                        _bingoCancelledEventSource.Raise();
                    }

                    activeCardEffectModelsCollection.Add(cardEffectModel);
                }
            }
            
            // Raised even when no card was active and the list is empty.
            _communalSymbolEventAggregator.SymbolFlyToCardsRequested.Raise(activeCardEffectModelsCollection);
        }
        
        private void OnCardsShiftingFinished()
        {
            // Sends the whole card list, inactive cards included.
            _bingoCardsCommunicationService.SendUpdateRequest(_cards);
        }
    }
}
