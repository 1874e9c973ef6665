using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Factories;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using ContentSystem;
using Core;

namespace BB.Bingo.RoomBasis.BingoCards.Common
{
    /// <summary>
    /// The regular (75-ball) card's views, the default of the "BingoCardViewFactory" set that the
    /// features (Bingo90, CommunalSymbol, ...) replace by priority: the card view registered for
    /// ICardView, the city's card background (or the built-in one) and, unless auto-bingo is on,
    /// the bingo button.
    /// </summary>
    internal class BingoCardViewsFactory : IBingoCardViewsFactory
    {
        private readonly IBingoCardsPathResolver _bingoCardsPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IBingoCardsInfoProvider _bingoCardsInfoProvider;
        private readonly BuiltinIfNoExternalViewFactoryAsync<RemoteResourceContentView> _cardBackgroundViewFactory;

        public BingoCardViewsFactory(
            IBingoSession bingoSession,
            IBingoCardsPathResolver bingoCardsPathResolver,
            ICreateResourceCommand createResourceCommand,
            IContentProvider contentProvider,
            IBingoCardsInfoProvider bingoCardsInfoProvider)
        {
            _bingoCardsPathResolver = bingoCardsPathResolver;
            _createResourceCommand = createResourceCommand;
            _bingoCardsInfoProvider = bingoCardsInfoProvider;
            _cardBackgroundViewFactory = new BuiltinIfNoExternalViewFactoryAsync<RemoteResourceContentView>(
                $"dynamic/bingo/city_{bingoSession.City.Id}/card/card.object",
                "builtin/bingo/card.object",
                contentProvider,
                createResourceCommand);
        }

        public async Task<IOperationResult<ICardView>> CreateCardViewAsync(BingoCardModel model, CancellationToken token)
        {
            // If either load fails or is cancelled, the one that did load is disposed.
            OperationResult<(ICardView cardView, RemoteResourceContentView background)> result =
                await TransactionsFacade.CreateAllOrDisposeAsync<ICardView, RemoteResourceContentView>(
                    () => _createResourceCommand.ExecuteAsync<ICardView>(DownloadSettings.Default, token),
                    () => _cardBackgroundViewFactory.CreateAsync(token),
                    token);
            if (result.IsCancelled)
            {
                return new OperationResult<ICardView>();
            }

            (ICardView cardView, RemoteResourceContentView background) = result.Result;
            cardView.CardBackgroundHolder.AddChild(background);

            if (!_bingoCardsInfoProvider.IsAutoBingo)
            {
                OperationResult<IBingoButtonView> bingoButtonResult = await _createResourceCommand.ExecuteAsync<IBingoButtonView>(
                    _bingoCardsPathResolver.ResolveBingoButtonPath(model), DownloadSettings.Default, token);
                // A button that loaded after cancellation is disposed with the card.
                if (bingoButtonResult.IsCancelled || token.IsCancellationRequested)
                {
                    bingoButtonResult.Result?.Dispose();
                    cardView.Dispose();
                    return new OperationResult<ICardView>();
                }

                cardView.SetBingoButton(bingoButtonResult.Result);
            }

            return new OperationResult<ICardView>(cardView);
        }
    }
}
