/*
 * Shows one winning popup for each distinct pass duration among the given rewards. The popups are
 * shown in turn, and each is awaited before the next starts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.CollectionPass.WinningPopup;
using BB.Features.CollectionPass.WinningPopup.Popup;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;


namespace BB.Features.CollectionPass.Common
{
    public class HandleCollectionPassRewardsCommand : IHandleCollectionPassRewardsCommand
    {
        private readonly ICollectionPassWinningPopupCommand _popupCommand;

        public HandleCollectionPassRewardsCommand(
            ICollectionPassWinningPopupCommand popupCommand)
        {
            _popupCommand = popupCommand;
        }

        public async Task ExecuteAsync(
            ControllerBase controller,
            IReadOnlyList<RewardModel> rewards,
            bool isOnlyCollectMode,
            IViewContext viewContext = null)
        {
            // For example, rewards with durations 1h, 1h and 3h form two groups, giving popups
            // with amounts 2 and 1.
            var rewardsGroupedByDuration = rewards.GroupBy(x => x.Options.CollectionPass.Duration).ToList();

            var rewardsGroupsCount = rewardsGroupedByDuration.Count;

            for (int i = 0; i < rewardsGroupsCount; i++)
            {
                var rewardGroup = rewardsGroupedByDuration[i];

                // Every popup except the last is forced into collect-only mode, and the last
                // follows the caller's flag. With two groups and isOnlyCollectMode false, the
                // first popup is collect-only and the second is not.
                var isOnlyCollectModeCurrent = i < rewardsGroupsCount - 1 || isOnlyCollectMode;

                var winningPopupParameters = new CollectionPassWinningPopupParameters(
                    collectionPassDuration: rewardGroup.Key,
                    collectionPassAmount: rewardGroup.Count(),
                    isOnlyCollectMode: isOnlyCollectModeCurrent,
                    offerId: default
                );

                // Falls back to the controller's view context when none is given. The loop stops
                // as soon as the controller's stop token fires.
                await _popupCommand.ExecuteAsync(controller, viewContext ?? controller.ViewContext,
                    winningPopupParameters,
                    controller.StopToken);
                if (controller.StopToken.IsCancellationRequested) return;
            }
        }
    }
}
