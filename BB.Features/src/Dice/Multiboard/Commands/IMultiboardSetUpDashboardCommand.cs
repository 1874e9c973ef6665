/*
 * Declares a cancellable command that sets up the dashboard of a given multiboard minigame view.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Multiboard.Views;

namespace BB.Features.Dice.Multiboard.Commands
{
    internal interface IMultiboardSetUpDashboardCommand
    {
        Task ExecuteAsync(IMultiboardMinigameView minigameView, CancellationToken token);
    }
}
