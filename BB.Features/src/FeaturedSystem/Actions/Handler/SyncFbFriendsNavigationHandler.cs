/*
 * Syncs all of the user's Facebook friends from a link action. When the returned function runs, it
 * shows a spinner overlay while it fetches sync info, removes the overlay, and then runs the sync
 * command with that info. The controller's stop token is used for both the fetch and the sync.
 */
using BB.Controllers;
using BB.Features.Bsn.SyncFbFriends;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Models;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class SyncFbFriendsNavigationHandler : ISyncFbFriendsNavigationHandler
    {
        private readonly ISyncAllFbFriendsCommand _syncAllFbFriendsCommand;
        private readonly ISocialNetworkFriendsCommunicationService _friendsCommunicationService;
        private readonly IOverlayFactory _overlayFactory;

        public SyncFbFriendsNavigationHandler(ISyncAllFbFriendsCommand syncAllFbFriendsCommand, 
            ISocialNetworkFriendsCommunicationService friendsCommunicationService, 
            IOverlayFactory overlayFactory,
            IFeaturesFetcher featuresFetcher,
            IFeaturedSystemRepository featuredSystemRepository
            )
        {
            _syncAllFbFriendsCommand = syncAllFbFriendsCommand;
            _friendsCommunicationService = friendsCommunicationService;
            _overlayFactory = overlayFactory;
        }

        /// <summary>
        /// Nothing runs until the caller invokes the deferred function, and the parent popup is
        /// interrupted while it runs.
        /// </summary>
        public LinkActionHandlingResult Navigate(ControllerBase controller, IViewContext viewContext)
        {
            return new LinkActionHandlingResult(
                LinkActionParentPopupBehavior.Interrupt, () => SyncAllFbFriendsAsync(controller, viewContext));
        }

        private async System.Threading.Tasks.Task SyncAllFbFriendsAsync(ControllerBase controller, IViewContext viewContext)
        {
            FriendsCenterSyncInfoModel syncInfoModel;
            // Disposing the overlay hides the spinner, so it covers only the sync-info request and
            // not the sync itself.
            using (var _ = _overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                var syncInfoResult = await _friendsCommunicationService.GetSyncInfoAsync(viewContext, controller.StopToken);
                // A cancelled fetch returns early; the overlay is still disposed and the sync
                // command does not run.
                if (syncInfoResult.IsCancelled)
                    return;
                
                syncInfoModel = syncInfoResult.Result;
            }
            
            // When the given view context is null, the controller's own view context is used for
            // the sync.
            await _syncAllFbFriendsCommand.ExecuteAsync(controller, syncInfoModel, viewContext ?? controller.ViewContext, controller.StopToken);
        }
    }
}
