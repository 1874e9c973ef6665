/*
 * Creates a card asynchronously. It gets the view for the model, logs the model's square-card
 * modifiers, builds the card with the injected function, and initializes it with
 * CardConstants.SilentMods. Cancellation at either await ends with an empty result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Common;
using BB.Bingo.RoomBasis.BingoCards.Card.Extensions;
using BB.Logging;
using Core;
using XLog;

namespace BB.Bingo.RoomBasis.BingoCards.Common
{
    /// <summary>
    /// Builds a card from its model: the view from the views factory, the card from the injected
    /// function, then the card's initialization.
    /// </summary>
    internal class BingoCardsFactory : IBingoCardsFactory
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(typeof(BingoCardsFactory).Name,
            LogCategory.BingoData);

        private readonly IBingoCardViewsFactory _bingoCardViewsFactory;
        private readonly Func<ICardView, BingoCardModel, IBingoCard> _bingoCardCreateFunc;

        public BingoCardsFactory(IBingoCardViewsFactory bingoCardViewsFactory,
            Func<ICardView, BingoCardModel, IBingoCard> bingoCardCreateFunc)
        {
            _bingoCardViewsFactory = bingoCardViewsFactory;
            _bingoCardCreateFunc = bingoCardCreateFunc;
        }

        public async Task<OperationResult<IBingoCard>> CreateAsync(BingoCardModel model, CancellationToken token)
        {
            var cardViewResult = await _bingoCardViewsFactory.CreateCardViewAsync(model, token);
            // A cancelled view stops here, before any card exists, so nothing needs disposing.
            if (cardViewResult.IsCancelled)
            {
                return new OperationResult<IBingoCard>();
            }

            model.LogSquareCardModifiers(Log);

            var card = _bingoCardCreateFunc.Invoke(cardViewResult.Result, model);
            await card.InitializeAsync(CardConstants.SilentMods, token);

            // Cancellation during initialization still leaves a built card behind. It is disposed
            // here because the caller receives an empty result and never owns the card.
            if (token.IsCancellationRequested)
            {
                card.Dispose();
                return new OperationResult<IBingoCard>();
            }

            return new OperationResult<IBingoCard>(card);
        }
    }
}
