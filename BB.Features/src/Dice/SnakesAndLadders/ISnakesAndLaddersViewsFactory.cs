/*
 * Declares the snakes and ladders view factory. It builds teleport views chosen by theme and scene
 * name, the teleport map, and the meeple transition between two named boards. Each result comes
 * inside an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.SnakesAndLadders.Views;
using BB.Features.Dice.SnakesAndLadders.Views.Teleports;
using Core;
namespace BB.Features.Dice.SnakesAndLadders
{
    internal interface ISnakesAndLaddersViewsFactory
    {
        Task<IOperationResult<ITeleportView>> CreateTeleportViewAsync(string themeName, string sceneName, CancellationToken token);
        Task<IOperationResult<ITeleportMapView>> CreateTeleportMapViewAsync(string themeName, CancellationToken token);
        /// <summary>
        /// The transition needs both the current and the next board name, plus the theme.
        /// </summary>
        Task<IOperationResult<ISnakesAndLaddersMeepleTransitionView>> CreateTransitionViewAsync(string themeName, string currentBoardName,
            string nextBoardName, CancellationToken token);
    }
}
