/*
 * Handles a Blast win and returns, inside an IOperationResult, a BlastWinAction that tells the
 * caller to do nothing, exit the game or keep the player in it.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Blast.Common.Models;
using Core;

namespace BB.Features.Blast.Common.Minigame.Win
{
    public enum BlastWinAction
    {
        DoNothing,
        ExitGame,
        KeepInGame
    }

    internal interface IProcessBlastWinCommand
    {
        Task<IOperationResult<BlastWinAction>> ExecuteAsync(
            ControllerBase controller, BlastDataModel oldDataModel, BlastPickCellModel pickCellModel, IViewContext viewContext);
    }
}
