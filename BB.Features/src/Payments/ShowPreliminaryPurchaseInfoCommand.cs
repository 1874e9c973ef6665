/*
 * Shows preliminary information for a set of purchase rewards. It picks the first injected reward
 * command that can apply to the rewards, then runs that command at the same time as a
 * feature-expiration check and awaits both. If rewards are null or empty, or no command applies,
 * nothing runs, and that includes the expiration check.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Commands;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.Payments
{
    public class ShowPreliminaryPurchaseInfoCommand : IShowPreliminaryPurchaseInfoCommand
    {
        private readonly IShowPreliminaryRewardInfoCommand[] _commands;
        private readonly ICheckFeaturesExpirationCommand _checkFeaturesExpirationCommand;

        public ShowPreliminaryPurchaseInfoCommand(
            IShowPreliminaryRewardInfoCommand[] commands,
            ICheckFeaturesExpirationCommand checkFeaturesExpirationCommand)
        {
            _commands = commands;
            _checkFeaturesExpirationCommand = checkFeaturesExpirationCommand;
        }

        public async Task ExecuteAsync(ControllerBase controller, RewardModel[] rewards, IViewContext viewContext = null, CancellationToken token = default)
        {
            if (!rewards.IsNullOrEmpty())
            {
                // The first command whose CanApply accepts the rewards wins. The order of the
                // injected array therefore decides which one runs when several match.
                var command = _commands.FirstOrDefault(c => c.CanApply(rewards));
                if (command != null)
                {
                    // The linked token cancels when either the controller stops or the caller
                    // cancels. Only the expiration check gets it. The chosen command gets the
                    // caller's token and the original viewContext, which may be null. The source
                    // is disposed after both tasks finish.
                    using var cancellation = CancellationTokenSource.CreateLinkedTokenSource(controller.StopToken, token);
                    await Task.WhenAll(
                        _checkFeaturesExpirationCommand.ExecuteAsync(viewContext ?? controller.ViewContext, cancellation.Token),
                        command.ExecuteAsync(controller, rewards, viewContext, token));
                }
            }
        }
    }
}
