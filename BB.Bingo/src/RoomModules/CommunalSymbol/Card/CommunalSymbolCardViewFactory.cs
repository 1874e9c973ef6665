/*
 * Builds the view for a communal symbol bingo card. The card view and its background are requested
 * through one combined call. The background is then placed in the card's background holder. Unless
 * auto bingo is on, a bingo button view is loaded and set on the card as well. Every cancellation
 * path returns a parameterless OperationResult, which callers test with IsCancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Factories;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomModules.CommunalSymbol.Card.Views;
using BB.Bingo.RoomModules.CommunalSymbol.Common;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using BB.UnitOfWork;
using Core;
using ContentSystem;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card
{
    internal class CommunalSymbolCardViewFactory : IBingoCardViewsFactory
    {
        private readonly IBingoCardsPathResolver _bingoCardsPathResolver;
        
        private readonly ICreateResourceCommand _createResourceCommand;
        
        private readonly IBingoCardsInfoProvider _bingoCardsInfoProvider;
        
        private readonly ICommunalSymbolPathResolver _communalSymbolPathResolver;
        
        private readonly BuiltinIfNoExternalViewFactoryAsync<RemoteResourceContentView> _cardBackgroundViewFactory;

        public CommunalSymbolCardViewFactory(IBingoSession bingoSession,
            IBingoCardsPathResolver bingoCardsPathResolver,
            ICreateResourceCommand createResourceCommand,
            IContentProvider contentProvider,
            IBingoCardsInfoProvider bingoCardsInfoProvider,
            ICommunalSymbolPathResolver communalSymbolPathResolver)
        {
            _bingoCardsPathResolver = bingoCardsPathResolver;
            _createResourceCommand = createResourceCommand;
            _bingoCardsInfoProvider = bingoCardsInfoProvider;
            _communalSymbolPathResolver = communalSymbolPathResolver;
            // The background factory gets a city-specific dynamic path and a builtin path; city id
            // 7 gives "dynamic/bingo/city_7/card/card.object".
            _cardBackgroundViewFactory =
                new BuiltinIfNoExternalViewFactoryAsync<RemoteResourceContentView>(
                    $"dynamic/bingo/city_{bingoSession.City.Id.ToString()}/card/card.object",
                    "builtin/bingo/card.object", contentProvider, createResourceCommand);
        }

        public async Task<IOperationResult<ICardView>> CreateCardViewAsync(BingoCardModel model,
            CancellationToken token)
        {
            var combineResult =
                await TransactionsFacade.CreateAllOrDisposeAsync<ICommunalSymbolCardView, IContentView>(
                    () => LoadCardViewAsync(token), () => LoadCardBackgroundViewAsync(token),
                    token);
            // A cancelled combined load yields no views to attach, so an empty result is returned
            // at once.
            if (combineResult.IsCancelled)
            {
                return new OperationResult<ICardView>();
            }

            var (cardView, backgroundView) = combineResult.Result;
            
            // The background becomes a child of the card view's background holder.
            cardView.CardBackgroundHolder.AddChild(backgroundView);

            // With auto bingo, no button is loaded or set, and the card view is returned without
            // one.
            if (!_bingoCardsInfoProvider.IsAutoBingo)
            {
                var bingoButton = await LoadBingoButtonViewAsync(model, token);
                if (bingoButton.IsCancelled)
                {
                    // When the button load is cancelled, the card view already built is disposed
                    // before the empty result is returned.
                    cardView.Dispose();
                    return new OperationResult<ICardView>();
                }

                cardView.SetBingoButton(bingoButton.Result);
            }

            return new OperationResult<ICardView>(cardView);
        }

        private async Task<IOperationResult<ICommunalSymbolCardView>> LoadCardViewAsync(CancellationToken token)
        {
            // The card view path comes from the communal symbol resolver, while the button path
            // comes from the shared bingo card resolver.
            var cardPath = _communalSymbolPathResolver.ResolveCardViewPath();
            var createViewResult = await _createResourceCommand
                .ExecuteAsync<ICommunalSymbolCardView>(cardPath, DownloadSettings.Default, token)
                .AsInterfaceAsync();
            return createViewResult;
        }

        private async Task<IOperationResult<IContentView>> LoadCardBackgroundViewAsync(CancellationToken token)
        {
            var createViewResult = await _cardBackgroundViewFactory.CreateAsync(token);
            return createViewResult;
        }

        private async Task<IOperationResult<IBingoButtonView>> LoadBingoButtonViewAsync(BingoCardModel model,
            CancellationToken token)
        {
            var bingoButtonPath = _bingoCardsPathResolver.ResolveBingoButtonPath(model);
            var createViewResult = await _createResourceCommand
                .ExecuteAsync<IBingoButtonView>(bingoButtonPath, DownloadSettings.Default, token);
            // The command's own cancelled result is passed through unchanged.
            if (createViewResult.IsCancelled)
            {
                return createViewResult;
            }

            // If the token was cancelled after a button view was produced, that view is disposed
            // and an empty result is returned instead.
            if (token.IsCancellationRequested)
            {
                createViewResult.Result.Dispose();
                return new OperationResult<IBingoButtonView>();
            }
            
            return createViewResult;
        }
    }
}
