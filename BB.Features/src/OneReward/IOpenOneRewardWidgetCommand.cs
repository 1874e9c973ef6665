/*
 * Declares a cancellable command that opens the rewards widget in a view context, with an optional
 * deep link.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.OneReward
{
    public interface IOpenOneRewardWidgetCommand
    {
        Task OpenWidgetAsync(IViewContext viewContext, CancellationToken cancellationToken, string deepLink = null);
    }
}
