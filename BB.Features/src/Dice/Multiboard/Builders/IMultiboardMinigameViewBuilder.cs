/*
 * Declares an asynchronous, cancellable build of the multiboard minigame view, returned inside an
 * operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Multiboard.Views;
using Core;

namespace BB.Features.Dice.Multiboard.Builders
{
    internal interface IMultiboardMinigameViewBuilder
    {
        Task<IOperationResult<IMultiboardMinigameView>> BuildAsync(CancellationToken token);
    }
}
