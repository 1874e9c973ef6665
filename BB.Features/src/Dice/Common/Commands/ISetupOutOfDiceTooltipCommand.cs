/*
 * Declares an internal async setup for a tooltip on a minigame view that returns a bool outcome.
 */
using BB.Features.Dice.Common.Views;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.Common.Commands
{
    internal interface ISetupOutOfDiceTooltipCommand
    {
        Task<bool> SetupAsync(
            IMinigameView minigameView,
            CancellationToken token);
    }
}
