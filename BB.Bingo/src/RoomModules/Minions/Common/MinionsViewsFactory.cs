/*
 * Creates the add-on's views asynchronously. Each public method asks the path resolver for one
 * asset path and passes it, with the caller's cancellation token, to the resource command,
 * returning that OperationResult as it comes. Preview cards differ: one view is loaded per card
 * and filled with that card's cells, and the loads are grouped into one result. The resolver
 * caches its bundle ids on first use and reads SkinName to build them, so the add-on must already
 * be active when the first view is created, and that skin then holds for every later path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.Minions.RoundSummary.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using Core;

namespace BB.Bingo.RoomModules.Minions.Common
{
    /// <summary>
    /// Loads the add-on's views from the paths the resolver gives, using default download settings.
    /// </summary>
    internal class MinionsViewsFactory : IMinionsViewsFactory
    {
        /// <summary>
        /// Shared by every create method; each call starts its own load, even for a path loaded
        /// before, since nothing here keeps created views.
        /// </summary>
        private readonly ICreateResourceCommand _createResourceCommand;
        /// <summary>
        /// Used only for path lookups, so the resolver alone decides which bundle each view comes
        /// from.
        /// </summary>
        private readonly IMinionsPathResolver _minionsPathResolver;

        public MinionsViewsFactory(
            ICreateResourceCommand createResourceCommand,
            IMinionsPathResolver minionsPathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _minionsPathResolver = minionsPathResolver;
        }

        /// <summary>
        /// The command's result is handed back unchanged, so the caller must check it for
        /// cancellation or failure before using the view.
        /// </summary>
        public Task<OperationResult<IMinionsOverCardView>> CreateOverCardViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IMinionsOverCardView>(
                _minionsPathResolver.ResolveOverCardViewPath(), DownloadSettings.Default, token);
        }

        public Task<OperationResult<IMinionsCreatureView>> CreateCreatureViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IMinionsCreatureView>(
                _minionsPathResolver.ResolveCreatureViewPath(), DownloadSettings.Default, token);
        }

        public Task<OperationResult<IMinionsCreatureRoundRewardsView>> CreateCreatureRoundRewardsViewAsync(
            CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IMinionsCreatureRoundRewardsView>(
                _minionsPathResolver.ResolveCreatureRoundRewardsViewPath(), DownloadSettings.Default, token);
        }

        public Task<OperationResult<IMinionsDaubEffectView>> CreateDaubEffectViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IMinionsDaubEffectView>(
                _minionsPathResolver.ResolveDaubEffectViewPath(), DownloadSettings.Default, token);
        }

        public Task<OperationResult<IMinionsNotificationView>> CreateNotificationViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IMinionsNotificationView>(
                _minionsPathResolver.ResolveNotificationViewPath(), DownloadSettings.Default, token);
        }

        public Task<OperationResult<IMinionsPreviewCardNotificationView>> CreatePreviewCardNotificationViewAsync(
            CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IMinionsPreviewCardNotificationView>(
                _minionsPathResolver.ResolvePreviewCardNotificationViewPath(), DownloadSettings.Default, token);
        }

        /// <summary>
        /// Builds one preview view per card; TransactionsFacade.CreateAllOrDisposeAsync is expected
        /// to dispose the views already created if any one fails.
        /// </summary>
        public Task<OperationResult<IMinionsPreviewCardView[]>> CreatePreviewCardViewsAsync(
            IReadOnlyList<IBingoCard> cards, CancellationToken token)
        {
            // Each card gets its own load of the same small-card asset, so three cards mean three
            // separate loads; an empty card list gives the facade no tasks at all.
            return TransactionsFacade.CreateAllOrDisposeAsync(token,
                TransactionFacadeHelper.WrapTasksWithFunc(
                    cards.Select(c => CreatePreviewCardViewAsync(c, token))));
        }

        private async Task<OperationResult<IMinionsPreviewCardView>> CreatePreviewCardViewAsync(IBingoCard card,
            CancellationToken token)
        {
            OperationResult<IMinionsPreviewCardView> iconResult = await _createResourceCommand
                .ExecuteAsync<IMinionsPreviewCardView>(
                    _minionsPathResolver.ResolvePreviewCardViewPath(), DownloadSettings.Default, token);

            // A cancelled load returns an empty result before Result is read.
            if (iconResult.IsCancelled)
                return new OperationResult<IMinionsPreviewCardView>();
            IMinionsPreviewCardView view = iconResult.Result;
            // Each view is filled with the cells of its own card before being handed back.
            view.SetupPreviewCardCells(card.Cells);

            // A new result wraps the view rather than handing back iconResult, so the caller only
            // ever receives the view after its cells are set.
            return new OperationResult<IMinionsPreviewCardView>(view);
        }
    }
}
