using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Subscriptions.Elite.Commands
{
    public interface IShowEliteBenefitsCommand
    {
        /// <summary>
        /// Opens Elite Benefits Popup
        /// </summary>
        /// <param name="controller">Root controller of the caller</param>
        /// <param name="viewContext">View context of the caller</param>
        /// <param name="source">Subscription source of the caller</param>
        /// <param name="token">Operation cancellation token</param>
        public Task ExecuteAsync(ControllerBase controller, IViewContext viewContext, EliteSubscriptionSource source,
            CancellationToken token);
    }
}
