/*
 * Creates preview card views from the paths the resolver gives. The switcher is loaded alone. For
 * a list of cards, one view is made per card through TransactionsFacade.CreateAllOrDisposeAsync.
 * Each card view is created together with its background, and then gets the background and the
 * card's cells. The background factory is built once in the constructor and shared by every card
 * view this instance makes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Factories;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using BB.Utils;
using ContentSystem;
using Core;

namespace BB.Bingo.RoomBasis.PreviewCards.Common
{
    /// <summary>
    /// Loads the preview cards' switcher and one small card per round card from the preview cards
    /// bundle, as Bingo90ViewsFactory does for the 90-ball room; a card's background prefers the
    /// city's remote card and falls back to the bundle's default card.
    /// </summary>
    internal class PreviewCardViewsFactory : IPreviewCardViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IPreviewCardsPathResolver _pathResolver;
        /// <summary>
        /// Chooses between the city's remote card and the default background path; it is fixed at
        /// construction.
        /// </summary>
        private readonly BuiltinIfNoExternalViewFactoryAsync<RemoteResourceContentView> _cardBackgroundViewFactory;

        public PreviewCardViewsFactory(ICreateResourceCommand createResourceCommand, IPreviewCardsPathResolver pathResolver, IBingoSession bingoSession, IContentProvider contentProvider)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            // The remote path takes the session's city id at construction, so city 7 gives
            // "dynamic/bingo/city_7/card/card.object". A later city change does not affect this
            // instance.
            _cardBackgroundViewFactory = new BuiltinIfNoExternalViewFactoryAsync<RemoteResourceContentView>($"dynamic/bingo/city_{bingoSession.City.Id}/card/card.object", pathResolver.ResolveDefaultBackgroundViewPath(), contentProvider, createResourceCommand);
        }

        /// <summary>
        /// Loads the switcher with default download settings; AsInterfaceAsync exposes the result
        /// as the interface type.
        /// </summary>
        public Task<IOperationResult<IPreviewCardsSwitcherView>> CreatePreviewCardsSwitcherViewAsync(CancellationToken token) => _createResourceCommand.ExecuteAsync<IPreviewCardsSwitcherView>(_pathResolver.ResolvePreviewCardsSwitcherViewPath(), DownloadSettings.Default, token).AsInterfaceAsync();

        /// <summary>
        /// Each card gets its own creation task, wrapped as a function for the facade, in the
        /// list's order.
        /// </summary>
        public Task<IOperationResult<IPreviewCardView[]>> CreatePreviewCardViewsAsync(IReadOnlyList<IBingoCard> cards, CancellationToken token) => TransactionsFacade.CreateAllOrDisposeAsync(token, TransactionFacadeHelper.WrapTasksWithFunc(cards.Select(c => CreatePreviewCardViewAsync(c, token)))).AsInterfaceAsync();

        private async Task<OperationResult<IPreviewCardView>> CreatePreviewCardViewAsync(IBingoCard card, CancellationToken token)
        {
            // The card view and its background are requested as one pair under the same token.
            var opRes = await TransactionsFacade.CreateAllOrDisposeAsync(() => _createResourceCommand.ExecuteAsync<IPreviewCardView>(_pathResolver.ResolvePreviewCardViewPath(), DownloadSettings.Default, token), () => _cardBackgroundViewFactory.CreateAsync(token), token);
            // On cancellation it returns a result built with no view, and no background or cells
            // are applied.
            if (opRes.IsCancelled) return new OperationResult<IPreviewCardView>();
            var (view, backgroundView) = opRes.Result;
            // The background is set before the cells are laid out.
            view.SetBackground(backgroundView);
            view.SetupPreviewCardCells(card.Cells);
            return new OperationResult<IPreviewCardView>(view);
        }
    }
}
