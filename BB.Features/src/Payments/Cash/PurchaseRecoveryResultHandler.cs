/*
 * Shows the player the outcome of a recovered purchase. When the transient data carries a rewards
 * group id, it collects the rewards in that group from the rewards manager and hands them to the
 * rewards handler. Otherwise it shows a payment success popup with the extra's cost. If the popup
 * result is completed, it sends a purchase-completed popup event.
 */
using System.Linq;
using BB.Commands;
using BB.Controllers;
using BB.Features.Payments.Views;
using BB.Features.Rewards;
using EventStream;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Payments.Cash
{
    public class PurchaseRecoveryResultHandler : IPurchaseRecoveryResultHandler
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly Rewards.IRewardsManager _rewardsManager;
        private readonly IEventStream _eventStream;
        private readonly IRewardsHandler _rewardsHandler;

        public PurchaseRecoveryResultHandler(
            IShowPopupCommand showPopupCommand,
            Rewards.IRewardsManager rewardsManager,
            IEventStream eventStream,
            IRewardsHandler rewardsHandler)
        {
            _showPopupCommand = showPopupCommand;
            _rewardsManager = rewardsManager;
            _eventStream = eventStream;
            _rewardsHandler = rewardsHandler;
        }

        /// <summary>
        /// async void: callers cannot await this method or observe its exceptions, and the handling
        /// goes on after Handle returns.
        /// </summary>
        public async void Handle(ControllerBase controller, PaymentExtra paymentExtra)
        {
            if (paymentExtra.Transient.HasRewardsGroupId)
            {
                var groupId = paymentExtra.Transient.RewardsGroupId;
                // Matches the group id against every listed reward; if none match, an empty array
                // is passed on.
                var rewards = _rewardsManager.List().Where(r => r.GroupId == groupId).ToArray();
                await _rewardsHandler.HandleAsync(controller, rewards, RewardsHandlerSettings.PurchaseCompletedHandlerSettings);
            }
            else
            {
                var result = await _showPopupCommand.CreateAndShowPopupAsync<IPaymentSuccessPopup, bool>(
                    controller,
                    p =>
                    {
                        p.Cost = paymentExtra.Cost;
                        return;
                    });
                
                if (result.IsCompleted)
                {
                    _eventStream.SendAsync(GeneratedEvents.PURCHASE_COMPLETED_POPUP(nameof(PurchaseRecoveryResultHandler)));
                }
            }
        }
    }
}
