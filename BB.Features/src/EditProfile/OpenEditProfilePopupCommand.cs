/*
 * Opens the edit-profile popup from any controller when the profile feature is on. It starts the
 * inventory preload and the resource config load, fetches the edit-profile model while those run,
 * and then checks each outcome in turn. It stops at the first cancellation or failed preload. The
 * fetched profile is synced with the Read option before the popup opens, and the profile the popup
 * completes with is synced with the Write option.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.EditProfile.Models;
using BB.Features.Resources.Loader;
using BB.Features.User;
using BB.Features.User.Communication;
using BB.Features.User.Models;
using Core;
using PackageAttributes;

namespace BB.Features.EditProfile
{
    internal class OpenEditProfilePopupCommand : IOpenEditProfilePopupCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly IUserProfileCommunicationService _communicationService;
        private readonly IEditProfileViewsFactory _viewsFactory;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly ISyncUserProfileCommand _syncUserProfileCommand;

        public OpenEditProfilePopupCommand(
            ICreateControllerCommand createControllerCommand,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            IUserProfileCommunicationService communicationService,
            IEditProfileViewsFactory viewsFactory,
            IPreloadResourcesCommand preloadResourcesCommand,
            ISyncUserProfileCommand syncUserProfileCommand)
        {
            _createControllerCommand = createControllerCommand;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _communicationService = communicationService;
            _viewsFactory = viewsFactory;
            _preloadResourcesCommand = preloadResourcesCommand;
            _syncUserProfileCommand = syncUserProfileCommand;
        }

        public async Task ExecuteAsync(ControllerBase controller, IViewContext viewContext)
        {
            if (!_bingoSocialNetworkSettings.IsProfileFeatureActive)
            {
                return;
            }

            // Linked to the caller's StopToken, so stopping that controller cancels all three
            // loads. Cancelling this source also stops the loads still pending when one step
            // fails.
            var cancellation = CancellationTokenSource.CreateLinkedTokenSource(controller.StopToken);
            viewContext = viewContext ?? controller.ViewContext;

            // The preload and the config load are started without awaiting so they run while the
            // model is fetched.
            var inventoryPreloadedTask = _preloadResourcesCommand.ExecuteAsync(
                Checkpoints.ProfileInventoryContent, viewContext, cancellation.Token, PreloadMode.AskForRetry);

            var getResourceConfigTask = _viewsFactory.GetResourceConfigAsync(cancellation.Token);

            OperationResult<EditProfileModel> getModelOperation;
            using (var childContext = controller.ViewContext.CreateChild())
            {
                getModelOperation = await _communicationService.GetEditProfileAsync(childContext, cancellation.Token);
            }

            // Cancelling the linked source here ends the preload and config tasks that are no
            // longer needed.
            if (cancellation.IsCancellationRequested || getModelOperation.IsCancelled)
            {
                cancellation.Cancel();
                return;
            }

            var isInventoryPreloaded = await inventoryPreloadedTask;
            if (cancellation.IsCancellationRequested || !isInventoryPreloaded)
            {
                cancellation.Cancel();
                return;
            }

            // This await does not fail on a bad load; a failed load gives the default config, so
            // only cancellation is checked.
            var config = await getResourceConfigTask;
            if (cancellation.IsCancellationRequested)
            {
                return;
            }
            
            var editProfileModel = getModelOperation.Result;
            _syncUserProfileCommand.Execute(editProfileModel.Profile, SyncUserProfileOptions.Read);
            
            var parameters = new EditProfilePopupController.Parameters(editProfileModel, config);
            var createControllerCommandResult = await 
                _createControllerCommand.CreateAndAddControllerAsync<EditProfilePopupController, EditProfilePopupController.Parameters, UserProfileModel>(
                    controller, parameters, viewContext: viewContext);

            // Only a completed popup triggers the Write sync; a cancelled one syncs nothing back.
            if (createControllerCommandResult.IsCompleted)
            {
                _syncUserProfileCommand.Execute(createControllerCommandResult.Result, SyncUserProfileOptions.Write);
            }
        }
    }
}
