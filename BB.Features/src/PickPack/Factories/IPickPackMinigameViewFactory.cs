/*
 * Asynchronously creates the main minigame view inside an IOperationResult that callers must
 * check.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.PickPack.Views;
using Core;

namespace BB.Features.PickPack.Factories
{
    internal interface IPickPackMinigameViewFactory
    {
        Task<IOperationResult<IMinigameView>> CreateAsync(CancellationToken token);
    }
}
