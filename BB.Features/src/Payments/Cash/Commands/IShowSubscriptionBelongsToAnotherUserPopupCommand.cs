/*
 * Declares a cancellable command that shows a popup saying the subscription belongs to another
 * user.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Payments.Cash.Commands
{
    public interface IShowSubscriptionBelongsToAnotherUserPopupCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
