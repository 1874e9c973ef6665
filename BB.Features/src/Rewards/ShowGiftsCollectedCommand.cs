/*
 * Builds a collect-rewards popup for a set of rewards and shows it, returning the show result. The
 * popup is created by one command under the controller's stop token. It is titled with the
 * caller's title or a default, then shown by a second command with a behavior that ignores taps
 * outside, and disposed once showing ends. When creation does not complete, nothing is shown and
 * an empty result is returned.
 */
namespace BB.Features.Rewards
{
    using Commands;
    using Controllers;
    using Core;
    using Models.Rewards;
    using UI.ShowingBehavior;
    using Views;
    using System.Threading.Tasks;

    internal class ShowGiftsCollectedCommand : IShowGiftsCollectedCommand
    {
        private const string CollectRewardsPopupTitle = "Gifts Collected!";
        private readonly ICreateCollectRewardsPopupCommand _createCollectRewardsPopupCommand;
        private readonly IShowPopupCommand _showPopupCommand;

        public ShowGiftsCollectedCommand(
            ICreateCollectRewardsPopupCommand createCollectRewardsPopupCommand,
            IShowPopupCommand showPopupCommand)
        {
            _createCollectRewardsPopupCommand = createCollectRewardsPopupCommand;
            _showPopupCommand = showPopupCommand;
        }

        /// <summary>
        /// minimumCountOfRewardsToBeShown goes straight to the popup creator, and a null
        /// viewContext falls back to the controller's own view context.
        /// </summary>
        public async Task<OperationResult<bool>> ExecuteAsync(
            ControllerBase controller,
            RewardModel[] rewards,
            IViewContext viewContext = null,
            string title = null,
            int minimumCountOfRewardsToBeShown = 2)
        {
            OperationResult<ICollectRewardsPopup> operationResult = await _createCollectRewardsPopupCommand
                .ExecuteAsync(rewards, minimumCountOfRewardsToBeShown, controller.StopToken);

            if (operationResult.IsCompleted)
            {
                // The using block disposes the popup after the awaited show finishes, including
                // when that show throws or is cancelled.
                using (ICollectRewardsPopup popup = operationResult.Result)
                {
                    // A null or empty title falls back to the default heading.
                    popup.Title = string.IsNullOrEmpty(title) ? CollectRewardsPopupTitle : title;

                    return await _showPopupCommand.ShowPopupAsync(
                        popup: popup,
                        viewContext: viewContext ?? controller.ViewContext,
                        cancellationToken: controller.StopToken,
                        showingBehavior: ShowingBehaviors.DefaultNoTapOutside);
                }
            }

            // Reached only when popup creation did not complete; a default-constructed result is
            // returned without showing anything.
            return new OperationResult<bool>();
        }
    }
}
