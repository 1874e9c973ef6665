/*
 * Handles cooking as one awaitable call that takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.CookingFlow
{
    internal interface IChefCookingFlowHandler
    {
        Task HandleAsync(CancellationToken token);
    }
}
