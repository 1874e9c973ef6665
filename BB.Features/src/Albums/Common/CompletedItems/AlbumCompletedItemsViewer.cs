/*
 * Presents rewards the player has just completed. Each completed item gets its own controller, and
 * a recomplete popup can follow. ShowCompletedItemsAsync builds a Flow bound to the parent
 * controller's stop token and registers two tasks in order: the item controllers first, then the
 * announcement popup. The item task asks the provider for completed items, sorts them by item type
 * and awaits one AlbumItemCompleteController at a time, so items appear one after another. The
 * announcement task scans the same rewards and shows at most one popup, picked from the recomplete
 * options of the first reward that qualifies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.CompletedItems.Controller;
using BB.Features.Albums.Common.CompletedItems.Models;
using BB.Features.Albums.Common.CompletedItems.Providers;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Recomplete.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using Core.Utils;
using Monosyne;

namespace BB.Features.Albums.Common.CompletedItems
{
    /// <summary>
    /// Holds only its injected services and changes no state during a call, so one instance can
    /// serve any number of calls.
    /// </summary>
    internal class AlbumCompletedItemsViewer : IAlbumCompletedItemsViewer
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ICompletedItemsProvider _completedItemsProvider;
        private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
        private readonly IShowPopupCommand _showPopupCommand;

        public AlbumCompletedItemsViewer(
            ICreateControllerCommand createControllerCommand,
            ICompletedItemsProvider completedItemsProvider,
            IAlbumResourcesPathResolver albumResourcesPathResolver,
            IShowPopupCommand showPopupCommand)
        {
            _createControllerCommand = createControllerCommand;
            _completedItemsProvider = completedItemsProvider;
            _albumResourcesPathResolver = albumResourcesPathResolver;
            _showPopupCommand = showPopupCommand;
        }

        public Task ShowCompletedItemsAsync(
            ControllerBase parentController,
            IReadOnlyCollection<RewardModel> rewards,
            IViewContext viewContext = null,
            AlbumCompletedItemsViewerSettings settings = null)
        {
            // The token is read once here and shared by the Flow and the popup, while the item
            // loop rereads StopToken on every pass.
            var token = parentController.StopToken;

            return new Flow(token, "showCompletedItemsFlow")
                .WithTask(() => ShowCompletedItemsInternalAsync(parentController, rewards, viewContext, settings))
                .WithTask(() => ShowAnnouncementsAsync(rewards, viewContext ?? parentController.ViewContext, token))
                .Run();
        }

        private async Task ShowCompletedItemsInternalAsync(
            ControllerBase controller,
            IReadOnlyCollection<RewardModel> rewards,
            IViewContext viewContext,
            AlbumCompletedItemsViewerSettings settings)
        {
            var completedItems = _completedItemsProvider.GetCompletedItems(rewards);
            
            // Sorting by ItemType fixes the display order whatever order the provider returns.
            // OrderBy is stable, so items of equal type keep the provider's order.
            foreach (var model in completedItems.OrderBy(x => x.ItemType))
            {
                var cancellationToken = controller.StopToken;

                // Checked before each controller is created, so no further item is shown once the
                // parent controller has stopped.
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                var parameters = new AlbumCompleteParameters
                {
                    Model = model,
                    Settings = settings ?? new AlbumCompletedItemsViewerSettings()
                };

                // Awaiting here makes the items run one at a time: the next controller is created
                // only after this one's task completes.
                await _createControllerCommand.CreateAndAddControllerAsync<AlbumItemCompleteController, AlbumCompleteParameters, Unit>(controller, parameters, viewContext: viewContext);
            }
        }
        
        private Task ShowAnnouncementsAsync(
            IReadOnlyCollection<RewardModel> rewards,
            IViewContext viewContext,
            CancellationToken token)
        {
            // Returns on the first reward whose Recomplete options set either flag. IsEnabled wins
            // over IsCapReached for the same reward, rewards with neither flag are passed over,
            // and with no match nothing is shown. For example, rewards [no options, cap reached,
            // enabled] show only the limit popup.
            foreach (var reward in rewards)
            {
                if (reward.Options?.Recomplete != null)
                {
                    var albumId = reward.Options.AlbumId;

                    if (reward.Options.Recomplete.IsEnabled)
                    {
                        return CreateAndShowCompleteAgainPopupAsync(albumId, viewContext, token);
                    }
                    
                    if (reward.Options.Recomplete.IsCapReached)
                    {
                        return CreateAndShowCompletionsLimitPopupAsync(albumId, viewContext, token);
                    }
                }
            }

            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// The two popup helpers differ only in which album-specific resource path they resolve.
        /// Both show an IRecompleteInfoPopup.
        /// </summary>
        private Task CreateAndShowCompleteAgainPopupAsync(int albumId, IViewContext viewContext, CancellationToken token)
        {
            var path = _albumResourcesPathResolver.GetCompleteAgainPopupPath(albumId);

            return ShowRecompleteInfoPopupAsync(path, viewContext, token);
        }

        private Task CreateAndShowCompletionsLimitPopupAsync(int albumId, IViewContext viewContext, CancellationToken token)
        {
            var path = _albumResourcesPathResolver.GetCompleteLimitPopupPath(albumId);

            return ShowRecompleteInfoPopupAsync(path, viewContext, token);
        }
        
        private Task ShowRecompleteInfoPopupAsync(string path, IViewContext viewContext, CancellationToken token)
        {
            return _showPopupCommand.CreateAndShowPopupAsync<IRecompleteInfoPopup, Unit>(path, viewContext, cancellationToken: token);
        }
    }
}
