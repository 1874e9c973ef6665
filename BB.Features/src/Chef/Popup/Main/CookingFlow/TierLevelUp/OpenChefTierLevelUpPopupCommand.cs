/*
 * Opens the tier level-up popup for a reward only after the popup's resources have downloaded.
 * ExecuteAsync downloads with the reward's chef id and the parent controller's StopToken. If the
 * download succeeds, it adds a ChefTierLevelUpPopupController as the parent's child and returns
 * that controller's result. Otherwise it returns a new empty OperationResult and shows nothing.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Rewards;
using Core;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.CookingFlow.TierLevelUp
{
    internal class OpenChefTierLevelUpPopupCommand : IOpenChefTierLevelUpPopupCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IDownloadChefTierLevelUpPopupCommand _downloadChefTierLevelUpPopupCommand;

        public OpenChefTierLevelUpPopupCommand(ICreateControllerCommand createControllerCommand,
            IDownloadChefTierLevelUpPopupCommand downloadChefTierLevelUpPopupCommand)
        {
            _createControllerCommand = createControllerCommand;
            _downloadChefTierLevelUpPopupCommand = downloadChefTierLevelUpPopupCommand;
        }

        public async Task<OperationResult<Unit>> ExecuteAsync(ControllerBase parentController,
            IViewContext viewContext, RewardModel levelUpReward)
        {
            OperationResult<Unit> result;

            // The parent's StopToken is passed along, so stopping the parent cancels the download
            // as well.
            bool isCompleted = await _downloadChefTierLevelUpPopupCommand
                    .ExecuteAsync(levelUpReward.Options.ChefId,
                        viewContext,
                        parentController.StopToken);

            if (isCompleted)
            {
                result = await OpenPopupAsync(parentController, levelUpReward, viewContext);
            }
            else
            {
                // A failed download gives an OperationResult built with its parameterless
                // constructor, and no controller is created.
                result = new OperationResult<Unit>();
            }

            return result;
        }

        /// <summary>
        /// The generic arguments name the controller, its RewardModel argument and its Unit result;
        /// the reward passed here becomes the controller's rewardModel constructor argument.
        /// </summary>
        private Task<OperationResult<Unit>> OpenPopupAsync(
            ControllerBase parentController, RewardModel levelUpReward, IViewContext viewContext)
            => _createControllerCommand
                .CreateAndAddControllerAsync<ChefTierLevelUpPopupController, RewardModel, Unit>(
                    parentController, levelUpReward,
                    viewContext: viewContext);
    }
}
