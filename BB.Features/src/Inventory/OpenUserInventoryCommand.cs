/*
 * Opens the current user's own inventory and applies the user's changes once it closes. Preloading
 * and controller creation run inside a loading-monitoring scope named after the initial tab, and
 * the feature is tracked as opened once the controller is added. After a completed result, the
 * equipment, privacy and flag updates are started without being awaited. An album or a chef is
 * then opened if the result asks for one.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Bsn;
using BB.Features.Communication;
using BB.Features.Communication.User;
using BB.Features.Communication.User.Model;
using BB.Features.Chef.Popup;
using BB.Features.ErrorHandling;
using BB.Features.Inventory.Results;
using BB.Features.Resources.Loader;
using BB.Features.User.Communication;
using BB.Features.User.Models;
using Core;
using PackageAttributes;
using BB.Features.LoadingMonitoring;

namespace BB.Features.Inventory
{
    public class OpenUserInventoryCommand : IOpenUserInventoryCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly GameSession _gameSession;
        private readonly IUserApi _userApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly IOpenAlbumCommand _openAlbumCommand;
        private readonly IOpenChefCommand _openChefCommand;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly IUserProfileCommunicationService _communicationService;
        private readonly IUpdateEquipmentCommand _updateEquipmentCommand;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        public OpenUserInventoryCommand(
            ICreateControllerCommand createControllerCommand, 
            GameSession gameSession,
            IUserApi userApi,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IPreloadResourcesCommand preloadResourcesCommand,
            IOpenAlbumCommand openAlbumCommand,
            IOpenChefCommand openChefCommand, 
            IBingoSocialNetworkSettings bingoSocialNetworkSettings, 
            IUserProfileCommunicationService communicationService,
            IUpdateEquipmentCommand updateEquipmentCommand,
            LoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
        {
            _createControllerCommand = createControllerCommand;
            _gameSession = gameSession;
            _userApi = userApi;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _preloadResourcesCommand = preloadResourcesCommand;
            _openAlbumCommand = openAlbumCommand;
            _openChefCommand = openChefCommand;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _communicationService = communicationService;
            _updateEquipmentCommand = updateEquipmentCommand;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
        }

        public async Task ExecuteAsync(ControllerBase controller, InventoryTab initialTab, int cityId = 0, IViewContext viewContext = null, bool editProfileRequested = false, int tierNumber = 0)
        {
            viewContext = viewContext ?? controller.ViewContext;
            // The caller's stop token governs preloading, controller creation and every follow-up
            // request.
            CancellationToken token = controller.StopToken;
            // Snapshot taken before the inventory opens. UpdateFlag compares it with the flag the
            // inventory returns to decide whether a request is needed.
            string oldFlag = _gameSession.UserProfile.Flag;

            // The monitoring name is derived from the enum member's name.
            string featureTabName = FeatureNames.FromInventoryTab(initialTab.ToString());
            OperationResult<InventoryControllerResult> result;
            // The scope ends before the follow-up work, so monitoring covers only preloading and
            // opening. The early return on a failed preload also disposes it.
            using (FeaturesLoadingMonitoringHelper.WrapFeatureOpening(featureTabName, _loadingMonitoringEventAggregator))
            {
                if (!await _preloadResourcesCommand.ExecuteAsync(Checkpoints.Inventory, viewContext, token))
                {
                    return;
                }

                var args = new InventoryController.Parameters
                {
                    InitialTab = initialTab,
                    InventoryMode = InventoryMode.User,
                    CityId = cityId,
                    EditProfileRequested = editProfileRequested,
                    TierNumber = tierNumber
                };

                // The afterControllerAdded callback reports the feature as opened once the
                // controller is in place, still inside the monitoring scope.
                result = await _createControllerCommand.CreateAndAddControllerAsync<InventoryController, InventoryController.Parameters, InventoryControllerResult>(controller, args,
                    beforeControllerAdded: null, afterControllerAdded: () => FeaturesLoadingMonitoringHelper.TrackFeatureOpened(featureTabName, controller, _loadingMonitoringEventAggregator), viewContext, token: token);
            }

            // A cancelled or failed result skips every update and follow-up.
            if (!result.IsCompleted)
            {
                return;
            }

            InventoryControllerResult completedResult = result.Result;

            // The three updates are async void, so this method does not wait for them and moves
            // straight on to the album or chef step; their exceptions do not reach this method.
            UpdateEquipment(result.Result, token);
            UpdatePrivacy(completedResult.Privacy, controller.ViewContext, token);
            UpdateFlag(oldFlag, completedResult.Flag, token);

            // Dispatches on the result's subtype; any other subtype opens nothing further.
            switch (completedResult)
            {
                case OpenAlbumInventoryControllerResult context:
                    await _openAlbumCommand.ExecuteAsync(controller, context.AlbumId, OpenAlbumSource.Inventory, viewContext);
                    break;

                case OpenChefInventoryControllerResult context:
                    await _openChefCommand.ExecuteAsync(controller, context.ChefId, ChefOpenSource.Inventory, viewContext);
                    break;
            }
        }

        /// <summary>
        /// UpdateEquipmentCommand compares the values with the session itself and sends only the
        /// fields that changed.
        /// </summary>
        private async void UpdateEquipment(InventoryControllerResult result, CancellationToken token)
        {
            await _updateEquipmentCommand.ExecuteAsync(result.DauberId, result.DauberColorId, result.AvatarFrameId, token);
        }

        private async void UpdatePrivacy(Privacy privacy, IViewContext viewContext, CancellationToken cancellationToken)
        {
            // An unchanged privacy setting sends no request.
            if (_gameSession.UserProfile.Privacy == privacy)
            {
                return;
            }

            IOperationResult result;

            // With the relations feature active, the access level goes through the communication
            // service with the source "Inventory"; otherwise, through a silent network request to
            // the user API.
            if (_bingoSocialNetworkSettings.IsRelationsFeatureActive)
            {
                result = await _communicationService.SetAccessLevelAsync(
                    (int)privacy, "Inventory", viewContext, cancellationToken);
            }
            else
            {
                result = await _executionStrategyBuilderFactory()
                    .ForSilentRequest(15601)
                    .Build<UpdatePrivacyResponse>()
                    .ExecuteAsync(() => _userApi.UpdatePrivacyAsync((int)privacy), cancellationToken);
            }

            // The session is updated only on success, so after a failure it keeps the old value
            // and the next completed inventory sends the request again.
            if (result.IsCompleted)
            {
                _gameSession.UserProfile.Privacy = privacy;
            }
        }

        private async void UpdateFlag(string oldFlag, string newFlag, CancellationToken cancellationToken)
        {
            // Skipped when the flag is unchanged or the profile feature is active; otherwise the
            // new flag is sent as a silent request.
            if (oldFlag == newFlag || _bingoSocialNetworkSettings.IsProfileFeatureActive)
            {
                return;
            }

            await _executionStrategyBuilderFactory()
                .ForSilentRequest(15603)
                .Build()
                .ExecuteAsync(() => _userApi.SetFlagAsync(newFlag), cancellationToken);
        }
    }
}
