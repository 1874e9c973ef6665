/*
 * Checks for each city whether a forced update is needed, and shows the update popup.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.City
{
    public interface ICityForceUpdateChecker
    {
        bool NeedForceUpdateForCity(int cityId);

        Task ShowUpdatePopupAsync(IViewContext viewContext, CancellationToken token);
    }
}
