/*
 * Creates the main PvP popup, the ways-to-win popup and the rules popup for a theme. Each one is
 * created asynchronously, takes a cancellation token and comes wrapped in an operation result.
 */
using BB.Features.Pvp.Core.Views;
using BB.Features.Pvp.Rules;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Pvp.Core.Factories
{
    internal interface IPvpViewsFactory
    {
        Task<IOperationResult<IPvpPopupView>> CreatePopupViewAsync(string themeName, CancellationToken token);
        Task<IOperationResult<IPvpWaysToWinPopupView>> CreateWaysToWinPopupViewAsync(string themeName, CancellationToken token);
        Task<IOperationResult<IPvpRulesPopupView>> CreateRulesPopupViewAsync(string themeName, CancellationToken token);
    }
}
