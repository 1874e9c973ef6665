/*
 * Downloads the tier level up popup for a chef id within a view context and returns a boolean
 * result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.Popup.Main.CookingFlow.TierLevelUp
{
    interface IDownloadChefTierLevelUpPopupCommand
    {
        Task<bool> ExecuteAsync(int chefId, IViewContext viewContext, CancellationToken token);
    }
}
