/*
 * Drives one card's response to communal symbol shifting. OnInitialize builds a pool of symbol
 * item views, and OnDispose releases it. Between OnStart and OnStop the controller listens for
 * shifting requests and acts only on those for its own card. For each one it plays the shifting
 * animation, adding a wave effect if the card is hidden, and then restores interaction. Unless the
 * request was cancelled, it reports the end of the last card's shift and may ask the server for
 * the winning pattern.
 */
using System.Threading;
using BB.Assets;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.Bingo.RoomModules.CommunalSymbol.Card.Views;
using BB.Bingo.RoomModules.CommunalSymbol.Common;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Communication.Services;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;
using BB.Controllers;
using BB.Utils;
using Core.Utils;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card
{
    internal class CommunalSymbolCardController : ControllerBase
    {
        public class Parameters
        {
            public readonly ICommunalSymbolBingoCard Card;

            public Parameters(ICommunalSymbolBingoCard card)
            {
                Card = card;
            }
        }

        private readonly ICommunalSymbolBingoCard _card;
        
        private readonly ICommunalSymbolCardView _cardView;

        /// <summary>
        /// Layout node named "cards_animations"; wave effect views are attached to it while they
        /// play.
        /// </summary>
        private readonly ContainerNode _cardsAnimationPlaceholder;

        private readonly ICommunalSymbolViewsFactory _communalSymbolViewsFactory;
        
        private readonly ICommunalSymbolAnimator _communalSymbolAnimator;

        private readonly CommunalSymbolEventAggregator _communalSymbolEventAggregator;
        
        private readonly ICommunalSymbolCommunicationService _communalSymbolCommunicationService;

        private readonly IBingoDataObservableRepository _dataObservableRepository;

        private readonly CommunalSymbolConfig _config;

        /// <summary>
        /// Created in OnInitialize and disposed in OnDispose; the null-conditional dispose handles
        /// a controller that never initialized.
        /// </summary>
        private ObjectPool<ICommunalSymbolCardSymbolItemView> _symbolItemViewsPool;

        public CommunalSymbolCardController(Parameters parameters,
            IBingoRoomLayoutView bingoRoomLayoutView,
            ICommunalSymbolViewsFactory communalSymbolViewsFactory,
            ICommunalSymbolAnimator communalSymbolAnimator,
            ICommunalSymbolInfoProvider communalSymbolInfoProvider,
            CommunalSymbolEventAggregator communalSymbolEventAggregator,
            ICommunalSymbolCommunicationService communalSymbolCommunicationService,
            IBingoDataObservableRepository dataObservableRepository)
        {
            _card = parameters.Card;
            // Casts the card's view to the communal symbol view; a view of another type throws
            // InvalidCastException here.
            _cardView = (ICommunalSymbolCardView) _card.View;
            _communalSymbolViewsFactory = communalSymbolViewsFactory;
            _communalSymbolAnimator = communalSymbolAnimator;
            _communalSymbolEventAggregator = communalSymbolEventAggregator;
            _communalSymbolCommunicationService = communalSymbolCommunicationService;
            _dataObservableRepository = dataObservableRepository;
            _config = communalSymbolInfoProvider.Config;
            _cardsAnimationPlaceholder = bingoRoomLayoutView.GetNode<ContainerNode>("cards_animations");
        }

        protected override void OnInitialize()
        {
            InitCardSymbolItemsPool();
        }

        protected override void OnStart()
        {
            // Requests raised while the controller is stopped are not received.
            _communalSymbolEventAggregator.CardShiftingRequested.Subscribe(OnCardShiftingRequested);
        }
        
        protected override void OnStop()
        {
            _communalSymbolEventAggregator.CardShiftingRequested.Unsubscribe(OnCardShiftingRequested);
        }

        protected override void OnDispose()
        {
            _symbolItemViewsPool?.Dispose();
        }

        private void InitCardSymbolItemsPool()
        {
            _symbolItemViewsPool =
                new ObjectPool<ICommunalSymbolCardSymbolItemView>(
                    _communalSymbolViewsFactory.CreateCardSymbolItemView, 5);
        }
        
        /// <summary>
        /// Every subscribed controller receives every request, and only the one whose card id
        /// matches goes on.
        /// </summary>
        private async void OnCardShiftingRequested(CommunalSymbolCardShiftingModel shiftingModel)
        {
            var cardEffectModel = shiftingModel.CardEffectModel;
            if (cardEffectModel.CardId != _card.Id)
            {
                return;
            }
            var token = shiftingModel.CardShiftingToken;
            
            // The wave effect is started without await, so for a hidden card it plays alongside
            // the shifting animation below.
            if (!_card.View.Visible)
            {
                ShowCardWaveEffect(_card.Id, token);
            }
            
            await _communalSymbolAnimator.ShowCardShiftingAnimationAsync(_cardView, _symbolItemViewsPool,
                cardEffectModel, token);
            
            // Interaction is restored before the cancellation check, so this also runs after a
            // cancelled animation. When interactions are disallowed during the effect, the whole
            // card is unlocked; otherwise only the bingo button is re-enabled, and only if the
            // view supports one.
            if (!_config.AreUserInteractionsAllowedDuringEffect)
            {
                _cardView.UnlockCard();
            }
            else if (_cardView.IsBingoButtonSupported)
            {
                _cardView.BingoButtonView.SetButtonEnabled(true);
            }
            
            // After cancellation, neither the finished event nor the winning pattern request is
            // sent.
            if (token.IsCancellationRequested)
            {
                return;
            }
            
            // Only the request flagged as the last shifting card raises CardsShiftingFinished.
            if (shiftingModel.IsLastShiftingCard)
            {
                _communalSymbolEventAggregator.CardsShiftingFinished.Raise();
            }

            // A request is sent only when the repository holds a bool item "highlight_pattern" set
            // to true; a missing item counts as false.
            if (_dataObservableRepository.TryGetValue("highlight_pattern",
                    out ObservableItem<bool> highlightWinningPattern) && highlightWinningPattern.Value)
            {
                _communalSymbolCommunicationService.SendWinningPatternRequest(_card.Id);
            }
        }

        /// <summary>
        /// Loads the wave view, attaches it to the animations node while ShowAsync runs, then
        /// removes it with Destroy; the using block also disposes it.
        /// </summary>
        private async void ShowCardWaveEffect(int cardId, CancellationToken token)
        {
            var effectResult =
                await _communalSymbolViewsFactory.CreateCardWaveEffectViewAsync(token);
            // A cancelled load returns before anything is attached. ShowAsync takes no token, so a
            // loaded effect always plays to its end.
            if (effectResult.IsCancelled)
            {
                return;
            }

            using (var waveEffectView = effectResult.Result)
            {
                _cardsAnimationPlaceholder.AddChild(waveEffectView);
                await waveEffectView.ShowAsync(cardId);
                _cardsAnimationPlaceholder.RemoveChild(waveEffectView, ComponentRemoveMode.Destroy);
            }
        }
    }
}
