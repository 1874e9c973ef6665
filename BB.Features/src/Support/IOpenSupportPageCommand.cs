using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Support
{
    public interface IOpenSupportPageCommand
    {
        /// <summary>
        /// Opens the support page in default browser.
        /// </summary>
        /// <param name="viewContext">Current <see cref="ControllerBase"/>'s view context</param>
        /// <param name="cancellationToken">Cancellation token</param>
        Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken);

        /// <summary>
        /// Opens the support page in default browser with a pervaded additional info (e.g. <see cref="ISupportLogSender.LogId"/>).
        /// </summary>
        /// <param name="errorCode">Client ErrorCode.</param>
        /// <param name="viewContext">Current <see cref="ControllerBase"/>'s view context</param>
        /// <param name="cancellationToken">Cancellation token</param>
        Task ExecuteAsync(int errorCode, IViewContext viewContext, CancellationToken cancellationToken);
    }
}
