/*
 * Declares an internal async builder for the dashboard view; the view arrives inside an
 * IOperationResult, which callers check before use.
 */
using BB.Features.Dice.Adventure.Views.Dashboard;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.Adventure.Builders
{
    internal interface IAdventureDashboardViewBuilder
    {
        Task<IOperationResult<IAdventureDashboardView>> BuildAsync(
            CancellationToken token);
    }
}
