/*
 * Opens the secret category completion popup. It finds the secret category completion reward and
 * downloads that chef's popup content under a spinner overlay. Only if the download succeeds does
 * it create the popup controller as a child of the given controller, with the reward as its model.
 * Cancellation comes from the parent controller's stop token.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using Core;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.Completed
{
    internal class OpenChefSecretCategoryCompletedPopupCommand : IOpenChefSecretCategoryCompletedPopupCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IRewardsManager _rewardsManager;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IChefResourcesPathResolver _resourcesPathResolver;

        public OpenChefSecretCategoryCompletedPopupCommand(ICreateControllerCommand createControllerCommand, IDownloadRemoteResourceCommand downloadRemoteResourceCommand, 
            IRewardsManager rewardsManager, IOverlayFactory overlayFactory, IChefResourcesPathResolver resourcesPathResolver)
        {
            _createControllerCommand = createControllerCommand;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _rewardsManager = rewardsManager;
            _overlayFactory = overlayFactory;
            _resourcesPathResolver = resourcesPathResolver;
        }

        public async Task<OperationResult<Monosyne.Unit>> ExecuteAsync(ControllerBase controller, IViewContext viewContext)
        {
            // First throws InvalidOperationException when no reward matches, so a secret category
            // completion reward must exist when the command runs.
            var completionReward = _rewardsManager.List().First(r => r.IsChefSecretCategoryCompletion());

            if (await TryDownloadPopupAsync(completionReward, viewContext, controller.StopToken))
            {
                return await OpenPopupAsync(controller, completionReward, viewContext);
            }

            // A failed download yields a default OperationResult, and no popup is created.
            return new OperationResult<Monosyne.Unit>();
        }

        private Task<OperationResult<Monosyne.Unit>> OpenPopupAsync(ControllerBase controller, RewardModel model, IViewContext viewContext)
        {
            return _createControllerCommand.CreateAndAddControllerAsync<ChefSecretCategoryCompletedPopupController, RewardModel, Monosyne.Unit>(controller, model, viewContext: viewContext);
        }

        private async Task<bool> TryDownloadPopupAsync(RewardModel rewardModel, IViewContext viewContext, CancellationToken token)
        {
            // The using block keeps the spinner overlay up for the whole download and removes it
            // when the download ends, also when it throws or is cancelled.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                // The key comes from the same path the controller's CreatePopupView loads for this
                // reward's chef, so the download fetches exactly that view's content.
                var key = ResourceMetadataUtils.GetContentNodeKey(_resourcesPathResolver.GetSecretCategoryCompletedPopupPath(rewardModel.Options.ChefId));

                var result = await _downloadRemoteResourceCommand.DownloadAsync(key, DownloadSettings.WithHighPriority, token);

                return result;
            }
        }
    }
}
