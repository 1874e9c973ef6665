/*
 * Handles ShowSyncFbFriendsPopup. When the sync-friends phase is disabled, it reports an error and
 * stops. Otherwise it holds the featured-system view lock while it records the feature's
 * impression and runs the sync-friends command. Unlike the sync-all handler, it fetches no sync
 * info and makes no consent check, so the impression is recorded whenever the feature is found.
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

    public class OpenSyncFbFriendsPopupClientMethodHandler : IClientMethodHandler
    {
        private readonly IFeaturedSystemRepository _featuredSystemRepository;
        private readonly IFeatureWorkflowProcessor _featureWorkflowProcessor;
        private readonly ISyncFbFriendsCommand _syncFbFriendsCommand;
        private readonly IFeaturedSystemViewContext _featuredSystemViewContext;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly IErrorHandler _errorHandler;

        public OpenSyncFbFriendsPopupClientMethodHandler(IFeaturedSystemRepository featuredSystemRepository,
                                                         IFeatureWorkflowProcessor featureWorkflowProcessor,
                                                         ISyncFbFriendsCommand syncFbFriendsCommand,
                                                         IFeaturedSystemViewContext featuredSystemViewContext,
                                                         IBingoSocialNetworkSettings bingoSocialNetworkSettings,
                                                         IErrorHandler errorHandler)
        {
            _featuredSystemRepository = featuredSystemRepository;
            _featureWorkflowProcessor = featureWorkflowProcessor;
            _syncFbFriendsCommand = syncFbFriendsCommand;
            _featuredSystemViewContext = featuredSystemViewContext;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _errorHandler = errorHandler;
        }

        public bool CanHandle(MethodType methodType)
        {
            return methodType == MethodType.ShowSyncFbFriendsPopup;
        }

        public async Task HandleAsync(ClientMethodAction action, ControllerBase controller,
                                      IViewContext viewContext)
        {
            // The error goes through the error handler and the method returns normally, so the
            // caller gets a completed task rather than an exception.
            if (!_bingoSocialNetworkSettings.IsSyncFriendsPhaseEnabled)
            {
                _errorHandler.Handle(new ReportableError(Errors.InternalFriendsOnlyPhaseInactiveError,
                                                         "Client action was called while is inactive",
                                                         null));
                return;
            }
            // Holding the shared lock across the command keeps other users of the featured-system
            // view context waiting until the popup flow completes; the lock is released even if
            // the command throws.
            using (await _featuredSystemViewContext.ViewContext.LockAsync(controller.StopToken))
            {
                await HandleInternalAsync(action, controller, viewContext);
            }
        }

        private async Task HandleInternalAsync(ClientMethodAction action, ControllerBase controller, IViewContext viewContext)
        {
            // A feature missing from the repository only skips the impression; the sync command
            // still runs.
            if (_featuredSystemRepository.TryGet(action.ComponentModel.FeatureId,
                                                 out FeatureModel feature))
            {
                _featureWorkflowProcessor.ProcessImpression(feature.ImpressionModel);
            }

            // The passed-in view context, not the locked shared one, is the one given to the
            // command.
            await _syncFbFriendsCommand.ExecuteAsync(controller, viewContext, controller.StopToken);
        }
    }
}
