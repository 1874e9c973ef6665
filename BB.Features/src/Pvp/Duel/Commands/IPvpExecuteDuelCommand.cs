/*
 * Declares the command that runs one duel under a parent controller and a popup view, and returns
 * the duel result wrapped in an operation result.
 */
namespace BB.Features.Pvp.Duel.Commands
{
    using System.Threading.Tasks;

    using BB.Controllers;
    using BB.Features.Pvp.Core.Views;

    using global::Core;

    internal interface IPvpExecuteDuelCommand
    {
        Task<IOperationResult<PvpDuelResult>> ExecuteAsync(ControllerBase parentController, IPvpPopupView minigameView);
    }
}
