/*
 * Declares a cancellable command that sets up the dashboard of a given snakes and ladders minigame
 * view.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.SnakesAndLadders.Views;

namespace BB.Features.Dice.SnakesAndLadders.Commands
{
    internal interface ISnakesAndLaddersSetUpDashboardCommand
    {
        Task ExecuteAsync(ISnakesAndLaddersMinigameView minigameView, CancellationToken token);
    }
}
