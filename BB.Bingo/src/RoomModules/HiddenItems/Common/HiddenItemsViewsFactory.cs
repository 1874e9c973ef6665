/*
 * Creates the hidden-items views through the resource command, using paths from the path resolver.
 * Loads that are cancelled return an empty OperationResult instead of throwing. The fly item and
 * stats pattern loaders also check the token after loading: if cancellation arrived meanwhile,
 * they dispose the freshly created view and return empty, so no view is handed out after
 * cancellation. The fly item is set to the given mode before it is returned. Preview cards are
 * built one per card from the shared small-card object, each filled with its card's cells. Their
 * results are combined by TransactionsFacade into one array-result in card order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Bingo.RoomModules.HiddenItems.PreviewCards.Views;
using BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card.Views;
using BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Bingo.RoomModules.HiddenItems.Common
{
    internal class HiddenItemsViewsFactory : IHiddenItemsViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IHiddenItemsPathResolver _hiddenItemsPathResolver;

        public HiddenItemsViewsFactory(ICreateResourceCommand createResourceCommand,
            IHiddenItemsPathResolver hiddenItemsPathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _hiddenItemsPathResolver = hiddenItemsPathResolver;
        }

        public async Task<OperationResult<IHiddenItemsRoundFlyItemView>> CreateRoundFlyItemViewAsync(
            int currentMode, CancellationToken token)
        {
            // The fly item view is created anew on each call; HiddenItemsAnimator disposes it
            // after every flight.
            var viewResult = await _createResourceCommand.ExecuteAsync<IHiddenItemsRoundFlyItemView>(
                _hiddenItemsPathResolver.ResolveRoundFlyItemViewPath(), token: token);

            if (viewResult.IsCancelled) return new OperationResult<IHiddenItemsRoundFlyItemView>();
            var view = viewResult.Result;

            if (token.IsCancellationRequested)
            {
                view.Dispose();
                return new OperationResult<IHiddenItemsRoundFlyItemView>();
            }

            // Runs only on a view that survived both cancellation checks.
            view.SetMode(currentMode);

            return new OperationResult<IHiddenItemsRoundFlyItemView>(view);
        }

        public async Task<OperationResult<IContentView>> CreateStatsPatternsViewAsync(CancellationToken token)
        {
            // Loaded as the concrete remote content view and returned as IContentView.
            var viewResult = await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(
                _hiddenItemsPathResolver.ResolveStatsPatternsViewPath(), token: token);
            if (viewResult.IsCancelled) return new OperationResult<IContentView>();

            if (token.IsCancellationRequested)
            {
                viewResult.Result.Dispose();
                return new OperationResult<IContentView>();
            }

            return new OperationResult<IContentView>(viewResult.Result);
        }

        /// <summary>
        /// Passes the command's result straight through, with no extra token check or setup.
        /// </summary>
        public Task<OperationResult<IHiddenItemsCardTileAnimationView>>
            CreateCardTileUnderAnimationViewAsync(CancellationToken token) =>
            _createResourceCommand.ExecuteAsync<IHiddenItemsCardTileAnimationView>(
                _hiddenItemsPathResolver.ResolveCardTileUnderAnimationViewPath(), token: token);

        public Task<IOperationResult<IHiddenItemsPreviewCardView[]>> CreatePreviewCardViewsAsync(
            IReadOnlyList<IBingoCard> cards, CancellationToken token)
        {
            // Starts one creation per card, in the order of cards, and combines them through
            // TransactionsFacade.
            return TransactionsFacade.CreateAllOrDisposeAsync(token,
                TransactionFacadeHelper.WrapTasksWithFunc(
                    cards.Select(c => CreatePreviewCardViewAsync(c, token)))).AsInterfaceAsync();
        }

        private async Task<OperationResult<IHiddenItemsPreviewCardView>> CreatePreviewCardViewAsync(
            IBingoCard card, CancellationToken token)
        {
            // Every preview card loads the same small_card object; the difference comes only from
            // the cells applied below.
            var viewsOperation = await _createResourceCommand.ExecuteAsync<IHiddenItemsPreviewCardView>(
                _hiddenItemsPathResolver.ResolvePreviewCardViewPath(),
                token: token);

            if (viewsOperation.IsCancelled)
                return new OperationResult<IHiddenItemsPreviewCardView>();

            var itemsView = viewsOperation.Result;

            // Fills the view from this card's cells; the token is not checked again after loading.
            itemsView.SetupPreviewCardCells(card.Cells);

            return new OperationResult<IHiddenItemsPreviewCardView>(itemsView);
        }
    }
}
