/*
 * Shows the built-in elite welcome popup when a reward batch contains an elite subscription. The
 * popup is shown in a child view context, and it is cancelled when the controller stops or the
 * caller's token fires.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Payments;
using BB.Features.Subscriptions.Elite.Views;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.Features.Subscriptions.Elite
{
    public class ShowBuiltinEliteWelcomePopupCommand : IShowPreliminaryRewardInfoCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;

        public ShowBuiltinEliteWelcomePopupCommand(IShowPopupCommand showPopupCommand)
        {
            _showPopupCommand = showPopupCommand;
        }

        public bool CanApply(RewardModel[] rewards)
        {
            return rewards.Any(r => EliteSubscriptionUtils.IsEliteSubscription(r));
        }

        public async Task ExecuteAsync(ControllerBase controller, RewardModel[] rewards, IViewContext viewContext = null, CancellationToken token = default)
        {
            // Falls back to the controller's own view context when none is given.
            viewContext = viewContext ?? controller.ViewContext;

            // The linked source cancels on either token and is disposed after the popup task ends.
            using (CancellationTokenSource cancellation = CancellationTokenSource.CreateLinkedTokenSource(controller.StopToken, token))
            using (IViewContext childContext = viewContext.CreateChild())
            {
                // Tapping outside does not close the popup. The reward array is not used here.
                await _showPopupCommand.CreateAndShowPopupAsync<IEliteWelcomePopup, Unit>(childContext, cancellation.Token, null, ShowingBehaviors.DefaultNoTapOutside);
            }
        }
    }
}
