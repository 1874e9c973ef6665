/*
 * Opens the friends feature from a parent controller, choosing between the legacy friends panel
 * and the Friends Center by the relations setting. The Friends Center path first preloads a
 * resource checkpoint, and a pending tutorial then takes the place of the opening entirely.
 * Otherwise it starts fetching the active Friends Center features in the background and opens
 * either the new center, under a modal game state, or the old one. It ends by firing the close
 * trigger for featured content inside a social login scope. Several steps check the parent's
 * StopToken, so a stopped parent ends the flow early.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.Bsn.Nfc.Controllers;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Friends;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GameStates;
using BB.Features.InGameNotifications;
using BB.Features.LoadingMonitoring;
using BB.Features.Resources.Loader;
using BB.Features.Tutorial;
using BB.App.Tutorial.Common;
using BB.App.Tutorial.Common.Friends.Bsn;
using BB.App.Tutorial.Common.Friends.Nfc;
using Monosyne.Scene.V3.Widgets;
using Monosyne;
using GameState = BB.Features.GameStates.GameState;

namespace BB.App.Panels.Side.Friends.FriendsCenter
{
    public class OpenFriendsCenterCommand : IOpenFriendsCenterCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly IFeaturedSystemViewContext _featuredSystemViewContext;
        private readonly IFriendsApi _friendsApi;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IFeaturedSystemSocialLoginHandler _socialLoginHandler;
        private readonly IGameStateManager _gameStateManager;
        private readonly INotificationService _notificationService;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        public OpenFriendsCenterCommand(
            ICreateControllerCommand createControllerCommand,
            IPreloadResourcesCommand preloadResourcesCommand,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            IFeaturedSystemViewContext featuredSystemViewContext,
            IFriendsApi friendsApi,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IFeaturedSystemSocialLoginHandler socialLoginHandler,
            IGameStateManager gameStateManager, 
            INotificationService notificationService, 
            LoadingMonitoringEventAggregator loadingMonitoringEventAggregator) {
            _createControllerCommand = createControllerCommand;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _featuredSystemViewContext = featuredSystemViewContext;
            _friendsApi = friendsApi;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _socialLoginHandler = socialLoginHandler;
            _gameStateManager = gameStateManager;
            _notificationService = notificationService;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
            _preloadResourcesCommand = preloadResourcesCommand;
        }

        public Task ExecuteAsync(
            ControllerBase controller,
            bool openRequestsPanelAtStart,
            IViewContext viewContext,
            Task<AbstractButtonNode> getGiftCenterButtonTask) {
            // When relations are off, openRequestsPanelAtStart, viewContext and
            // getGiftCenterButtonTask are ignored and only FriendsPanelController is created.
            return _bingoSocialNetworkSettings.IsRelationsFeatureActive
                ? OpenFriendsCenterAsync(controller, openRequestsPanelAtStart, viewContext, getGiftCenterButtonTask)
                : OpenFriendsPanelAsync(controller);
        }

        private Task OpenFriendsPanelAsync(ControllerBase controller) {
            return _createControllerCommand.CreateAndAddControllerAsync<FriendsPanelController, Unit>(controller);
        }

        private async Task OpenFriendsCenterAsync(
            ControllerBase controller, 
            bool openRequestsPanelAtStart,
            IViewContext viewContext, 
            Task<AbstractButtonNode> getGiftCenterButtonTask) {
            // The monitoring scope covers the whole opening, including any tutorial, and is
            // disposed on every early return.
            using (FeaturesLoadingMonitoringHelper.WrapFeatureOpening("friends_center", _loadingMonitoringEventAggregator)) {
                // The new-center flag picks both this checkpoint and which controller is opened
                // below, so the preloaded resources match the center that is shown.
                var preloadResource = _bingoSocialNetworkSettings.IsNewFriendsCenterFeatureEnabled
                    ? PackageAttributes.Checkpoints.FriendCenterNew
                    : PackageAttributes.Checkpoints.FriendCenter;

                // A false preload result aborts the opening before any tutorial or controller is
                // shown.
                if (!await _preloadResourcesCommand.ExecuteAsync(preloadResource, viewContext, controller.StopToken)) {
                    return;
                }

                // A shown tutorial replaces the Friends Center for this open, so the center, the
                // feature fetch and the close trigger are all skipped.
                if (await ShowTutorialAsync(controller, viewContext, getGiftCenterButtonTask)) {
                    return;
                }

                // This call is not awaited, so the feature request and its OpenFriendsCenter
                // trigger run alongside the controller opening below. That trigger may therefore
                // fire before or after the center appears.
                ExecuteFriendsCenterFeatures(controller);

                if (_bingoSocialNetworkSettings.IsNewFriendsCenterFeatureEnabled) {
                    // The new center runs under the FriendCenter modal game state. If the wait
                    // ends cancelled, nothing is opened.
                    var handle = await _gameStateManager.WaitAndSetModalStateAsync(GameState.FriendCenter, controller.StopToken);
                    if (handle.IsCancelled) {
                        return;
                    }
                    // Disposing the result releases the modal state once the awaited controller
                    // creation returns.
                    using (handle.Result) {
                        // With openRequestsPanelAtStart set, the new center shows only its
                        // requests popup, opened with requestsReceived true, instead of the main
                        // center controller.
                        if (openRequestsPanelAtStart) {
                            await _createControllerCommand.CreateAndAddControllerAsync<NewFriendsCenterRequestsPopupController, NewFriendsCenterRequestsPopupController.Parameters, Unit>(
                                controller, 
                                new NewFriendsCenterRequestsPopupController.Parameters(
                                    requestsReceived: true), 
                                viewContext: viewContext);
                        }
                        else {
                            await _createControllerCommand.CreateAndAddControllerAsync<NewFriendsCenterController, Unit>(
                                controller,
                                viewContext: viewContext,
                                stopToken: controller.StopToken);
                        }
                    }
                }
                else {
                    // The legacy center receives the requests flag as a parameter instead of
                    // through a separate controller. It reports the opened event to loading
                    // monitoring from its onPanelOpened callback.
                    var parameters = new FriendsCenterController.Parameters(openRequestsPanelAtStart); 
                    await _createControllerCommand.CreateAndAddControllerAsync<FriendsCenterController, FriendsCenterController.Parameters, Unit>(controller,
                        parameters,
                        onPanelOpened: () => {
                            FeaturesLoadingMonitoringHelper.TrackFeatureOpened("friends_center", controller, _loadingMonitoringEventAggregator);
                        },
                        viewContext: viewContext,
                        stopToken: controller.StopToken);
                }

                // A stopped parent skips the close trigger.
                if (controller.StopToken.IsCancellationRequested) {
                    return;
                }

                // The close trigger runs inside a social login handler scope tagged with the
                // FriendsCenter source, and that scope is disposed as soon as the trigger
                // completes.
                using (_socialLoginHandler.Create(LoginSource.FriendsCenter)) {
                    await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.CloseFriendsCenter, controller);
                }
            }
        }

        /// <summary>
        /// Returns true whenever a tutorial branch ran, even one cut short by the stop token, and
        /// that result stops the caller from opening the center. Branches are tried in priority
        /// order, so with both the new-user flag and the older tutorial flag set, only the new-user
        /// tutorial runs.
        /// </summary>
        private async Task<bool> ShowTutorialAsync(ControllerBase controller, IViewContext viewContext, Task<AbstractButtonNode> getGiftCenterButtonTask) {
            if (_bingoSocialNetworkSettings.IsNewFriendCenterTutorialAvailable) {
                // Each branch turns off tutorial notifications and holds the featured system view
                // context lock for as long as its tutorial runs. The using blocks release both in
                // reverse order.
                using (_notificationService.Disable(NotificationType.Tutorial))
                using (await _featuredSystemViewContext.ViewContext.LockAsync()) {
                    await _createControllerCommand.CreateAndAddControllerAsync<NewFriendsCenterMapTutorialController, TutorialResult>(controller, 
                            viewContext: viewContext);
                    // A parent stopped during the map tutorial skips the gift tutorial, but the
                    // method still returns true.
                    if (controller.StopToken.IsCancellationRequested) {
                        return true;
                    }
                    
                    // The caller's gift center button task is passed through to the gift tutorial
                    // as it is.
                    var parameters = new NewFriendsCenterMapGiftTutorialControllerBase.Parameters() {
                        GetGiftCenterButtonTask = getGiftCenterButtonTask
                    };
                    await _createControllerCommand.CreateAndAddControllerAsync<NewFriendsCenterMapGiftTutorialControllerBase, NewFriendsCenterMapGiftTutorialControllerBase.Parameters, TutorialResult>(
                        controller, 
                        parameters,
                        viewContext: viewContext);
                }
                return true;
            }

            if (_bingoSocialNetworkSettings.IsNewFriendCenterExistingUserTutorialAvailable) {
                using (_notificationService.Disable(NotificationType.Tutorial))
                using (await _featuredSystemViewContext.ViewContext.LockAsync()) {
                    await _createControllerCommand.CreateAndAddControllerAsync<NewFriendsCenterExistingUserTutorialController, TutorialResult>(controller,
                        viewContext: viewContext);
                }

                return true;
            }

            // The older map tutorial serves both the friend center flag and the search friends
            // flag.
            if (_bingoSocialNetworkSettings.IsFriendCenterTutorialAvailable ||
                _bingoSocialNetworkSettings.IsSearchFriendsTutorialAvailable) {
                using (_notificationService.Disable(NotificationType.Tutorial))
                using (await _featuredSystemViewContext.ViewContext.LockAsync()) {
                    await _createControllerCommand.CreateAndAddControllerAsync<MapFriendsTutorialController, TutorialResult>(controller,
                        viewContext: viewContext);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Being async void, this method can't be awaited by its caller. Each call builds a fresh
        /// silent-request strategy with the given error code and message. Only the returned
        /// status's IsCancelled and the stop token are checked before the OpenFriendsCenter trigger
        /// fires.
        /// </summary>
        private async void ExecuteFriendsCenterFeatures(ControllerBase controller)
        {
            var returnStatus = await _networkExecutionStrategyBuilderFactory()
                .ForSilentRequest(
                    104204,
                    "Error during getting friends center active features")
                .Build()
                .ExecuteAsync(() => _friendsApi.GetFriendsCenterFeaturesAsync(), controller.StopToken);

            if (returnStatus.IsCancelled || controller.StopToken.IsCancellationRequested) {
                return;
            }

            await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.OpenFriendsCenter, controller);
        }
    }
}
