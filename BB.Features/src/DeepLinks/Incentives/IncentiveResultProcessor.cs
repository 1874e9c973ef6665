/*
 * Splits the server's per-incentive delivery results into failures and successes. Each failure
 * gets its own error-handler controller, created one at a time under the given controller. The
 * successes are then reported together as one in-game notification, and gift-event rewards are
 * claimed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.DeepLinks.Incentives.Models;
using BB.Features.InGameNotifications;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Utils;

namespace BB.Features.DeepLinks.Incentives
{
    public class IncentiveResultProcessor : IIncentiveResultProcessor
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IInGameNotificationsManager _notificationsManager;
        private readonly IIncentiveGiftedItemMessageResolver _giftedItemMessageResolver;
        private readonly IRewardsManager _rewardsManager;

        public IncentiveResultProcessor(ICreateControllerCommand createControllerCommand, IInGameNotificationsManager inGameNotificationsManager, 
            IIncentiveGiftedItemMessageResolver giftedItemMessageResolver, IRewardsManager rewardsManager)
        {
            _createControllerCommand = createControllerCommand;
            _notificationsManager = inGameNotificationsManager;
            _giftedItemMessageResolver = giftedItemMessageResolver;
            _rewardsManager = rewardsManager;
        }

        public async Task HandleIncentivesResultAsync(ControllerBase controller, DeliveredIncentiveModel[] incentives)
        {
            // A null result array means nothing to report, so no controller, notification or claim
            // happens.
            if (incentives == null)
            {
                return;
            }

            List<DeliveredIncentiveModel> validIncentives = new List<DeliveredIncentiveModel>();
            // Results are visited in server order; each failure's controller creation is awaited
            // before the next result is examined.
            foreach (var incentive in incentives)
            {
                if (incentive.DeliveredSuccess)
                {
                    validIncentives.Add(incentive);
                    continue;
                }
                    
                IncentiveErrorHandlerParametes parameters = new IncentiveErrorHandlerParametes {DeliveredIncentive = incentive};
                await _createControllerCommand.CreateAndAddControllerAsync<IncentiveErrorHandlerController, IncentiveErrorHandlerParametes, Monosyne.Unit>(controller, parameters);
            }

            // Runs only after every failure has been handed to a controller.
            HandleSuccessedDeliveredIncentives(validIncentives);
        }

        private void HandleSuccessedDeliveredIncentives(List<DeliveredIncentiveModel> validIncentives)
        {
            if (!validIncentives.Any())
            {
                return;
            }

            // A lone success without a reward gets no notification and no claim; two or more
            // successes are reported even if none has a reward.
            if (validIncentives.Count == 1 && validIncentives[0].Reward == null)
            {
                return;
            }
            
            // For two or more successes the message is just the count, e.g. "You have sent 2
            // friend gifts!".
            string message = _giftedItemMessageResolver.GetDeliveredMessage(validIncentives);
            _notificationsManager.AddNotification(message, InGameNotificationIconInfo.CreateGiftBox());
            // Claims every gift-event reward, not only those from these incentives.
            _rewardsManager.ClaimAll(RewardEventGroups.GiftEvents);
        }
    }
}
