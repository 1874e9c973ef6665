/*
 * Assembles a complete communal symbol bingo card. It gets a view from the view factory and logs
 * the model's square modifiers. It then builds the card through the injected delegate and gives
 * the view its daub and feature cover render nodes. Finally it initializes the card with silent
 * mods and returns it, or disposes it if the token was cancelled meanwhile.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Common;
using BB.Bingo.RoomBasis.BingoCards.Card.Extensions;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomModules.CommunalSymbol.Card.Views;
using XLog;
using BB.Logging;
using Core;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card
{
    internal class CommunalSymbolCardsFactory : IBingoCardsFactory
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(typeof(CommunalSymbolCardsFactory).Name,
            LogCategory.BingoData);
        
        private readonly IBingoCardViewsFactory _bingoCardViewsFactory;

        /// <summary>
        /// Builds the card object from a view and a model; it is supplied through the constructor.
        /// </summary>
        private readonly
            Func<ICommunalSymbolCardView, BingoCardModel, ICommunalSymbolBingoCard>
            _bingoCardCreateFunc;

        public CommunalSymbolCardsFactory(IBingoCardViewsFactory bingoCardViewsFactory,
            Func<ICommunalSymbolCardView, BingoCardModel, ICommunalSymbolBingoCard>
                bingoCardCreateFunc)
        {
            _bingoCardViewsFactory = bingoCardViewsFactory;
            _bingoCardCreateFunc = bingoCardCreateFunc;
        }

        public async Task<OperationResult<IBingoCard>> CreateAsync(BingoCardModel model, CancellationToken token)
        {
            var cardViewResult = await _bingoCardViewsFactory.CreateCardViewAsync(model, token);
            if (cardViewResult.IsCancelled)
            {
                return new OperationResult<IBingoCard>();
            }
            
            model.LogSquareCardModifiers(Log);

            // The cast requires the view factory to produce an ICommunalSymbolCardView; any other
            // view throws InvalidCastException.
            var communalSymbolBingoCardView = (ICommunalSymbolCardView) cardViewResult.Result;
            var card = _bingoCardCreateFunc.Invoke(communalSymbolBingoCardView, model);
            
            // Both cover nodes share the game from the view's content and the card's cells, and
            // both are set before InitializeAsync runs.
            var game = card.View.Content.Game;
            var daubCoverRenderNode = new CommunalSymbolDaubCoverRenderNode(game, card.Cells);
            var featureCoverRenderNode = new CommunalSymbolFeatureCoverRenderNode(game, card.Cells);
            
            communalSymbolBingoCardView.SetDaubRenderNode(daubCoverRenderNode);
            communalSymbolBingoCardView.SetFeatureModsRenderNode(featureCoverRenderNode);

            await card.InitializeAsync(CardConstants.SilentMods, token);

            // A cancel during initialization disposes the finished card, so the caller never
            // receives it.
            if (token.IsCancellationRequested)
            {
                card.Dispose();
                return new OperationResult<IBingoCard>();
            }

            return new OperationResult<IBingoCard>(card);
        }
    }
}
