/*
 * Loads Bingo 90 views as resources at paths given by the path resolver, each through the
 * create-resource command with default download settings and the caller's cancellation token. Most
 * single-view methods pass the command's task through ThenDisposeResultIfCancelledAsync. The
 * summary places, preview switcher and bad bingo countdown loads return the command's task without
 * that wrapper. Loads of several views go through TransactionsFacade.CreateAllOrDisposeAsync,
 * which receives the whole batch together. Preview cards also take a card background from a second
 * factory that is built in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Factories;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.Bingo90.Card.Views;
using BB.Bingo.RoomBasis.Bingo90.PreviewCards.Views;
using BB.Bingo.RoomBasis.Bingo90.RoundSummary.BingoPlacesState;
using BB.Bingo.RoomBasis.Bingo90.RoundSummary.CardsState;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Bingo;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using BB.Utils;
using ContentSystem;
using Core;

namespace BB.Bingo.RoomBasis.Bingo90.Common
{
    internal class Bingo90ViewsFactory : IBingo90ViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IBingo90PathResolver _bingo90PathResolver;
        /// <summary>
        /// Built once per factory, with a path bound to the session's city id at construction. For
        /// city id 7 the external path is dynamic/bingo/city_7/card/card.object, paired with
        /// builtin/bingo/card.object. A later change of city in the session is not reflected here.
        /// </summary>
        private readonly BuiltinIfNoExternalViewFactoryAsync<RemoteResourceContentView> _cardBackgroundViewFactory;

        public Bingo90ViewsFactory(ICreateResourceCommand createResourceCommand, IBingo90PathResolver bingo90PathResolver, IBingoSession bingoSession, IContentProvider contentProvider)
        {
            _createResourceCommand = createResourceCommand;
            _bingo90PathResolver = bingo90PathResolver;
            
            _cardBackgroundViewFactory = new BuiltinIfNoExternalViewFactoryAsync<RemoteResourceContentView>($"dynamic/bingo/city_{bingoSession.City.Id}/card/card.object", $"builtin/bingo/card.object", contentProvider, createResourceCommand);
        }

        /// <summary>
        /// Bundle views are chosen by card count: this method and the next three load cards_1
        /// through cards_4 from the bff bundle, each typed to its own view class.
        /// </summary>
        public Task<OperationResult<BundleOneCardView>> CreateBundleOneCardViewAsync(CancellationToken token)
        {
            var task = _createResourceCommand.ExecuteAsync<BundleOneCardView>(_bingo90PathResolver.ResolveBundleCardViewPath(1), DownloadSettings.Default, token);
            return task.ThenDisposeResultIfCancelledAsync(token);
        }

        public Task<OperationResult<BundleTwoCardView>> CreateBundleTwoCardViewAsync(CancellationToken token)
        {
            var task = _createResourceCommand.ExecuteAsync<BundleTwoCardView>(_bingo90PathResolver.ResolveBundleCardViewPath(2), DownloadSettings.Default, token);
            return task.ThenDisposeResultIfCancelledAsync(token);
        }

        public Task<OperationResult<BundleThreeCardView>> CreateBundleThreeCardViewAsync(CancellationToken token)
        {
            var task = _createResourceCommand.ExecuteAsync<BundleThreeCardView>(_bingo90PathResolver.ResolveBundleCardViewPath(3), DownloadSettings.Default, token);
            return task.ThenDisposeResultIfCancelledAsync(token);
        }

        public Task<OperationResult<BundleFourCardView>> CreateBundleFourCardViewAsync(CancellationToken token)
        {
            var task = _createResourceCommand.ExecuteAsync<BundleFourCardView>(_bingo90PathResolver.ResolveBundleCardViewPath(4), DownloadSettings.Default, token);
            return task.ThenDisposeResultIfCancelledAsync(token);
        }

        public Task<OperationResult<IBingo90CardsStateView>> CreateSummaryCardsStateViewAsync(CancellationToken token)
        {
            var task = _createResourceCommand.ExecuteAsync<IBingo90CardsStateView>(_bingo90PathResolver.ResolveRoundSummaryCardsViewPath(), DownloadSettings.Default, token);
            return task.ThenDisposeResultIfCancelledAsync(token);
        }

        /// <summary>
        /// Unlike its neighbours, this method returns the command's task directly, without the
        /// cancellation dispose step.
        /// </summary>
        public Task<OperationResult<IBingo90PlacesStateView>> CreateSummaryPlacesStateViewAsync(CancellationToken token) => _createResourceCommand.ExecuteAsync<IBingo90PlacesStateView>(_bingo90PathResolver.ResolveRoundSummaryPlacesViewPath(), DownloadSettings.Default, token);
        public Task<OperationResult<IBingo90FullHouseBingoAnimationView>> CreateFullHouseBingoAnimationViewAsync(CancellationToken token)
        {
            var task = _createResourceCommand.ExecuteAsync<IBingo90FullHouseBingoAnimationView>(_bingo90PathResolver.ResolveFullHouseBingoAnimationViewPath(), DownloadSettings.Default, token);
            return task.ThenDisposeResultIfCancelledAsync(token);
        }

        public Task<OperationResult<IBingo90BadBingoAnimationView>> CreateBadBingoAnimationViewAsync(CancellationToken token)
        {
            var task = _createResourceCommand.ExecuteAsync<IBingo90BadBingoAnimationView>(_bingo90PathResolver.ResolveBadBingoAnimationViewPath(), DownloadSettings.Default, token);
            return task.ThenDisposeResultIfCancelledAsync(token);
        }

        public Task<OperationResult<IBingo90LateBingoAnimationView>> CreateLateBingoAnimationViewAsync(CancellationToken token)
        {
            var task = _createResourceCommand.ExecuteAsync<IBingo90LateBingoAnimationView>(_bingo90PathResolver.ResolveLateBingoAnimationViewPath(), DownloadSettings.Default, token);
            return task.ThenDisposeResultIfCancelledAsync(token);
        }

        /// <summary>
        /// Starts viewsCount separate loads of the same spacing resource at once, then hands the
        /// whole array of tasks to the facade, which returns one array result. With zero the array
        /// is empty and no load starts; a negative count throws when the array is allocated.
        /// </summary>
        public Task<OperationResult<IBingo90CardSpacingView[]>> CreateCardSpacingViewsAsync(int viewsCount, CancellationToken token)
        {
            var tasksToExecute = new Task<OperationResult<IBingo90CardSpacingView>>[viewsCount];
            
            for (var i = 0; i < viewsCount; i++)
            {
                var task = _createResourceCommand.ExecuteAsync<IBingo90CardSpacingView>(_bingo90PathResolver.ResolveCardSpacingViewPath(), DownloadSettings.Default, token);
                tasksToExecute[i] = task;
            }

            return TransactionsFacade.CreateAllOrDisposeAsync(tasksToExecute, token);
        }

        /// <summary>
        /// AsInterfaceAsync turns the concrete result task into the IOperationResult form that the
        /// interface returns; this load has no cancellation dispose step.
        /// </summary>
        public Task<IOperationResult<IBingo90PreviewCardsSwitcherView>> CreatePreviewCardsSwitcherViewAsync(CancellationToken token) => _createResourceCommand.ExecuteAsync<IBingo90PreviewCardsSwitcherView>(_bingo90PathResolver.ResolvePreviewCardsSwitcherViewPath(), DownloadSettings.Default, token).AsInterfaceAsync();

        /// <summary>
        /// One preview view is built per card by the helper below; WrapTasksWithFunc wraps those
        /// tasks into functions before they are handed to the facade.
        /// </summary>
        public Task<IOperationResult<IBingo90PreviewCardView[]>> CreatePreviewCardViewsAsync(IReadOnlyList<IBingoCard> cards, CancellationToken token) => TransactionsFacade.CreateAllOrDisposeAsync(token, TransactionFacadeHelper.WrapTasksWithFunc(cards.Select(c => CreatePreviewCardViewAsync(c, token)))).AsInterfaceAsync();

        /// <summary>
        /// Loads the small card view and the card background together through the facade, then
        /// fills in the view. A cancelled result returns an empty OperationResult without touching
        /// either view.
        /// </summary>
        private async Task<OperationResult<IBingo90PreviewCardView>> CreatePreviewCardViewAsync(IBingoCard card, CancellationToken token)
        {
            var opRes = await TransactionsFacade.CreateAllOrDisposeAsync(() => _createResourceCommand.ExecuteAsync<IBingo90PreviewCardView>(_bingo90PathResolver.ResolvePreviewCardViewPath(), DownloadSettings.Default, token), () => _cardBackgroundViewFactory.CreateAsync(token), token);
            if (opRes.IsCancelled) return new OperationResult<IBingo90PreviewCardView>();
            var (view, backgroundView) = opRes.Result;
            
            // The background is set first. The hidden-cell setup runs after the normal cell setup,
            // so the blank states are the last ones applied to those cells.
            view.SetBackground(backgroundView);
            view.SetupPreviewCardCells(card.Cells);
            view.SetupHiddenCells(card.Cells);
            return new OperationResult<IBingo90PreviewCardView>(view);
        }

        public Task<IOperationResult<IBadBingoCountdownView>> CreateBadBingoCountdownViewAsync(CancellationToken token) => _createResourceCommand.ExecuteAsync<IBadBingoCountdownView>(_bingo90PathResolver.ResolveBadBingoCountdownAnimationViewPath(), DownloadSettings.Default, token).AsInterfaceAsync();
    }
}
