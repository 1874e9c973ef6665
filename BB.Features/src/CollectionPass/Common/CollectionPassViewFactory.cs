/*
 * Loads collection pass views from paths given by the path resolver and then configures them.
 * Plain views come straight from the create-resource command. The winning popup is made through
 * the popup command and then given a duration, an amount and a buttons mode. Tooltip items are
 * created one per group of passes that share an end time, and all of these creations are handed to
 * TransactionsFacade together. When a load is cancelled or the token fires, each configuring step
 * returns an empty result instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Common.Extension;
using BB.Features.CollectionPass.InventoryWidget.Views;
using BB.Features.CollectionPass.UseAnimation.Views;
using BB.Features.CollectionPass.WinningPopup.Popup;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Features.CollectionPass.Common
{
    public class CollectionPassViewFactory : ICollectionPassViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ICollectionPassPathResolver _collectionPassPathResolver;
        private readonly IShowPopupCommand _showPopupCommand;

        public CollectionPassViewFactory(
            ICreateResourceCommand createResourceCommand,
            ICollectionPassPathResolver collectionPassPathResolver,
            IShowPopupCommand showPopupCommand)
        {
            _createResourceCommand = createResourceCommand;
            _collectionPassPathResolver = collectionPassPathResolver;
            _showPopupCommand = showPopupCommand;
        }

        /// <summary>
        /// Uses the default download settings, as every resource load in this class does.
        /// </summary>
        public Task<OperationResult<ICollectionPassInventoryWidgetView>> CreatePassInventoryWidgetViewAsync(
            CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<ICollectionPassInventoryWidgetView>(
                _collectionPassPathResolver.ResolveInventoryWidgetViewPath(),
                DownloadSettings.Default,
                cancellationToken);
        }

        public Task<OperationResult<ICollectionPassUseAnimationView>> CreateCollectionPassUseAnimationViewAsync(
            CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<ICollectionPassUseAnimationView>(
                _collectionPassPathResolver.ResolveUseAnimationViewPath(),
                DownloadSettings.Default,
                cancellationToken);
        }

        /// <summary>
        /// Passes are grouped by EndTime ticks, so passes that end at the same instant share one
        /// tooltip item. For example, three passes where two end at the same tick and one ends
        /// later give two items, with counts 2 and 1. The first pass in each group decides whether
        /// its item shows as active or expired.
        /// </summary>
        public Task<OperationResult<ICollectionPassInventoryTooltipItemView[]>> CreateInventoryTooltipItemViewsAsync(
            IReadOnlyList<CollectionPassItem> passItems,
            CancellationToken cancellationToken)
        {
            return TransactionsFacade.CreateAllOrDisposeAsync(cancellationToken,
                passItems.GroupBy(p => p.EndTime.Ticks).Select(p =>
                {
                    return CreateInventoryTooltipItemViewAsync(
                        p.First(),
                        p.Count(),
                        cancellationToken);
                }).WrapTasksWithFunc());
        }

        public async Task<OperationResult<ICollectionPassWinningPopup>> CreateWinningPopupAsync(
            CollectionPassWinningPopupParameters parameters,
            IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            var loadResult = await
                _showPopupCommand.CreatePopupAsync<ICollectionPassWinningPopup, CollectionPassWinningPopupResult>(
                    _collectionPassPathResolver.ResolveWinningPopupViewPath(), viewContext, cancellationToken);

            // Both the token and the result's own cancel flag are checked. A popup that finished
            // loading is disposed before the empty result is returned.
            if (cancellationToken.IsCancellationRequested || loadResult.IsCancelled)
            {
                loadResult.DisposeIfCompleted();

                return new OperationResult<ICollectionPassWinningPopup>();
            }

            var popup = loadResult.Result;
            popup.SetDuration(parameters.Duration);
            popup.SetCollectionPassAmount(parameters.CollectionPassAmount);
            popup.SetButtonsMode(
                parameters.IsOnlyCollectMode
            );

            // Returns the same load result, which now holds the configured popup.
            return loadResult;
        }

        private async Task<OperationResult<ICollectionPassInventoryTooltipItemView>>
            CreateInventoryTooltipItemViewAsync(CollectionPassItem passItem, int count, CancellationToken cancellationToken)
        {
            var loadResult =
                await _createResourceCommand.ExecuteAsync<ICollectionPassInventoryTooltipItemView>(
                    _collectionPassPathResolver.ResolveInventoryTooltipItemViewPath(),
                    DownloadSettings.Default,
                    cancellationToken);

            if (loadResult.IsCancelled || cancellationToken.IsCancellationRequested)
            {
                loadResult.DisposeIfCompleted();

                return new OperationResult<ICollectionPassInventoryTooltipItemView>();
            }

            var view = loadResult.Result;
            // An active pass shows a countdown to its EndTime and the group's count. An expired
            // pass only switches to the expired state and shows no count.
            if (passItem.IsActive)
            {
                view.StartCountdownTimer(passItem.EndTime.TimeLeft());
                view.SetCount(count);
            }
            else
            {
                view.SetExpiredState();
            }

            return loadResult;
        }
    }
}
