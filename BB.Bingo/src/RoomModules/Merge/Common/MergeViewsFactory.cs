/*
 * Creates the merge module's views from remote resources, using paths from the path resolver. Item
 * views and preview card views are loaded as batches through
 * TransactionsFacade.CreateAllOrDisposeAsync, which combines each batch into one array result. The
 * stats and fly item views are loaded singly. After loading, preview cards get their cells from a
 * bingo card and fly items get a type index.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.Merge.Card.Views;
using BB.Bingo.RoomModules.Merge.PreviewCards.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using BB.Utils;

using Core;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Merge.Common
{
    internal class MergeViewsFactory : IMergeViewsFactory
    {
        private readonly IMergePathResolver _mergePathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;

        public MergeViewsFactory(IMergePathResolver mergePathResolver, ICreateResourceCommand createResourceCommand)
        {
            _mergePathResolver = mergePathResolver;
            _createResourceCommand = createResourceCommand;
        }

        public Task<IOperationResult<IMergeItemView[]>> CreateItemViewsAsync(int itemCount, CancellationToken token)
        {
            // Select is lazy, so no ExecuteAsync call happens until the sequence is enumerated
            // downstream. Every item uses the same item view path, and itemCount 0 gives an empty
            // sequence.
            var tasks = Enumerable.Range(0, itemCount).Select(_ =>
                _createResourceCommand.ExecuteAsync<IMergeItemView>(_mergePathResolver.ResolveItemViewPath(),
                    DownloadSettings.Default, token));

            return TransactionsFacade.CreateAllOrDisposeAsync(token, tasks.WrapTasksWithFunc<IMergeItemView>())
                .AsInterfaceAsync();
        }

        public Task<IOperationResult<IMergePreviewCardView[]>> CreatePreviewCardViewsAsync(
            IReadOnlyList<IBingoCard> cards,
            CancellationToken token)
        {
            // One preview view per card, each loaded and set up by CreatePreviewCardViewAsync.
            return TransactionsFacade.CreateAllOrDisposeAsync(token,
                cards.Select(c => CreatePreviewCardViewAsync(c, token)).WrapTasksWithFunc<IMergePreviewCardView>()).AsInterfaceAsync();
        }

        private async Task<IOperationResult<IMergePreviewCardView>> CreatePreviewCardViewAsync(IBingoCard card,
            CancellationToken token)
        {
            var result = await _createResourceCommand.ExecuteAsync<IMergePreviewCardView>(
                _mergePathResolver.ResolvePreviewCardViewPath(), DownloadSettings.Default, token);

            // On cancellation an empty result is returned before the loaded view is touched.
            if (result.IsCancelled)
                return new OperationResult<IMergePreviewCardView>();

            var view = result.Result;
            // Cells are applied before the view is returned, so callers receive a view that
            // already mirrors the card.
            view.SetupCells(card.Cells);
            return new OperationResult<IMergePreviewCardView>(view);
        }

        public Task<IOperationResult<IContentView>> CreateStatsPatternsViewAsync(CancellationToken token)
        {
            // Loaded as a RemoteResourceContentView and exposed as IContentView through the
            // covariant conversion.
            return _createResourceCommand
                .ExecuteAsync<RemoteResourceContentView>(_mergePathResolver.ResolveStatsViewPath(),
                    DownloadSettings.Default, token).AsInterfaceAsync().AsCovariantAsync<IContentView,
                    RemoteResourceContentView>();
        }

        /// <summary>
        /// cellCount picks the asset file, for example merge_item_fly_4.object for 4. After
        /// loading, WithVoid applies SetupType with indexType before RunAsync completes. The result
        /// is then exposed as IModFlyAnimView.
        /// </summary>
        public Task<IOperationResult<IModFlyAnimView>> CreateFlyItemViewAsync(int cellCount, int indexType,
            CancellationToken token) =>
            new ViewFactoryFlow<IMergeFlyItemView>(() =>
                    _createResourceCommand.ExecuteAsync<IMergeFlyItemView>(
                        _mergePathResolver.ResolveFlyItemViewPath(cellCount),
                        DownloadSettings.Default, token).AsInterfaceAsync(),
                token).WithVoid(view => view.SetupType(indexType)).RunAsync()
            .AsCovariantAsync<IModFlyAnimView, IMergeFlyItemView>();
    }
}
