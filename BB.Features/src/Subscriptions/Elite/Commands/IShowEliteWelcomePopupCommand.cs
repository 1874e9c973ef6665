using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.Subscriptions.Elite.Commands
{
    internal interface IShowEliteWelcomePopupCommand
    {
        /// <summary>
        /// Opens Elite Welcome Popup
        /// </summary>
        /// <param name="controller">Root controller of the caller</param>
        /// <param name="eliteReward">The Elite reward</param>
        /// <param name="viewContext">View context of the caller</param>
        /// <param name="token">Operation cancellation token</param>
        public Task ExecuteAsync(ControllerBase controller, RewardModel eliteReward, IViewContext viewContext, CancellationToken token);
    }
}
