/*
 * Requests fresh chef data for a view context, and lets callers await whichever update is
 * currently running.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal interface IChefDataUpdateService
    {
        Task<ChefRequestDataResult> UpdateChefDataAsync(IViewContext viewContext, CancellationToken token);
        Task WaitForActiveUpdateCompletedAsync();
    }
}
