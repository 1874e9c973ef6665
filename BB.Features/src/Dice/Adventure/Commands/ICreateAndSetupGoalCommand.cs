/*
 * Declares an internal async command that runs against an adventure minigame view and can be
 * cancelled by token.
 */
using BB.Features.Dice.Adventure.Views;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.Adventure.Commands
{
    internal interface ICreateAndSetupGoalCommand
    {
        Task ExecuteAsync(
            IAdventureMinigameView minigameView,
            CancellationToken token);
    }
}
