/*
 * Declares an asynchronous, cancellable build of the snakes and ladders minigame view, returned
 * inside an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.SnakesAndLadders.Views;
using Core;

namespace BB.Features.Dice.SnakesAndLadders.Builders
{
    internal interface ISnakesAndLaddersMinigameViewBuilder
    {
        Task<IOperationResult<ISnakesAndLaddersMinigameView>> BuildAsync(CancellationToken token);
    }
}
