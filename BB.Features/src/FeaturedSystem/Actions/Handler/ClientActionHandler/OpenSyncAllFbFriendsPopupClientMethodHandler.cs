/*
 * Handles ShowSyncAllFbFriendsPopup. When the consent phase is inactive, it reports an error and
 * stops. Otherwise it takes the featured-system view lock and, inside it, looks up the feature's
 * impression, fetches friend sync info behind a spinner and reports an error if consent was
 * already given. If all checks pass, it records the impression and runs the sync-all-friends
 * command. The lock is held for the whole sequence, so other work locking the same featured-system
 * view context waits until the command finishes.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler
{
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.Bsn;
    using BB.Features.Bsn.SyncFbFriends;
    using BB.Features.ErrorHandling;
    using BB.Features.ErrorHandling.ErrorReporter;
    using BB.Features.FeaturedSystem.Actions.Model;
    using BB.Features.FeaturedSystem.Features;
    using BB.Features.FeaturedSystem.Features.Model;
    using BB.Features.SocialNetwork.Friends.Communication;
    using BB.Features.SocialNetwork.Friends.Models;

    public class OpenSyncAllFbFriendsPopupClientMethodHandler : IClientMethodHandler
    {
        private readonly IFeaturedSystemRepository _featuredSystemRepository;
        private readonly IFeatureWorkflowProcessor _featureWorkflowProcessor;
        private readonly ISyncAllFbFriendsCommand _syncAllFbFriendsCommand;
        private readonly IFeaturedSystemViewContext _featuredSystemViewContext;
        private readonly ISocialNetworkFriendsCommunicationService _friendsCommunicationService;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IErrorHandler _errorHandler;

        public OpenSyncAllFbFriendsPopupClientMethodHandler(IFeaturedSystemRepository featuredSystemRepository,
                                                            IFeatureWorkflowProcessor featureWorkflowProcessor,
                                                            ISyncAllFbFriendsCommand syncAllFbFriendsCommand,
                                                            IFeaturedSystemViewContext featuredSystemViewContext,
                                                            ISocialNetworkFriendsCommunicationService
                                                                friendsCommunicationService,
                                                            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
                                                            IOverlayFactory overlayFactory,
                                                            IErrorHandler errorHandler)
        {
            _featuredSystemRepository = featuredSystemRepository;
            _featureWorkflowProcessor = featureWorkflowProcessor;
            _syncAllFbFriendsCommand = syncAllFbFriendsCommand;
            _featuredSystemViewContext = featuredSystemViewContext;
            _friendsCommunicationService = friendsCommunicationService;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _overlayFactory = overlayFactory;
            _errorHandler = errorHandler;
        }

        public bool CanHandle(MethodType methodType)
        {
            return methodType == MethodType.ShowSyncAllFbFriendsPopup;
        }

        public async Task HandleAsync(ClientMethodAction action, ControllerBase controller,
                                      IViewContext viewContext)
        {
            // This check happens before the lock is taken, so an inactive phase never blocks the
            // shared view context.
            if (!_bingoSocialNetworkSettings.IsConsentPhaseActive)
            {
                _errorHandler.Handle(new ReportableError(Errors.SyncFriendsConsentPhaseInactiveError,
                                                         "Client action was called while is inactive",
                                                         null));
                return;
            }
            // The lock belongs to the shared featured-system view context, not the view context
            // passed in, and it is released when HandleInternalAsync completes or throws.
            using (await _featuredSystemViewContext.ViewContext.LockAsync(controller.StopToken))
            {
                await HandleInternalAsync(action, controller, viewContext);
            }
        }

        private async Task HandleInternalAsync(ClientMethodAction action, ControllerBase controller,
                                               IViewContext viewContext)
        {
            // The impression is read before any network call; a feature missing from the
            // repository leaves it null, which later skips impression processing.
            ImpressionModel impression = null;
            if (_featuredSystemRepository.TryGet(action.ComponentModel.FeatureId, out FeatureModel feature))
            {
                impression = feature.ImpressionModel;
            }

            FriendsCenterSyncInfoModel syncInfo;
            // The spinner is shown only for the sync-info request and is disposed when the block
            // exits, including on the cancelled return.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                var syncInfoResponse = await _friendsCommunicationService.GetSyncInfoAsync(viewContext, controller.StopToken);
                // A cancelled request ends the handler silently, with no error reported and no
                // impression recorded.
                if (syncInfoResponse.IsCancelled)
                {
                    return;
                }

                syncInfo = syncInfoResponse.Result;
            }

            // When consent has already been given, an error is reported instead of showing the
            // popup, and the impression is not processed.
            if (syncInfo.HasConsent)
            {
                _errorHandler.Handle(new ReportableError(Errors.SyncFriendsConsentPhaseInactiveError,
                                                         "Client action was called while consent has already been sent",
                                                         null));
                return;
            }

            // The impression is recorded only after both checks have passed, just before the sync
            // command runs.
            if (impression != null)
            {
                _featureWorkflowProcessor.ProcessImpression(impression);
            }

            // The fetched sync info is passed to the command along with the caller's view context
            // and the controller's stop token.
            await _syncAllFbFriendsCommand.ExecuteAsync(controller, syncInfo, viewContext, controller.StopToken);
        }
    }
}
