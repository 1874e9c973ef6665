/*
 * Declares matching contracts for the initial and login resource tasks, each with a Start method
 * and a WaitAsync that takes a view context and a token.
 */
using BB.Controllers;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Resources.Loader
{
    public interface IDownloadInitialResourcesTask
    {
        void Start();
        Task WaitAsync(IViewContext viewContext, CancellationToken cancellationToken);
    }

    public interface IDownloadLoginResourcesTask
    {
        void Start();
        Task WaitAsync(IViewContext viewContext, CancellationToken cancellationToken);
    }
}
