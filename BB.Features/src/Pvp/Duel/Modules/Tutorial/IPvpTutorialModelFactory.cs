/*
 * Builds the tutorial model asynchronously and returns it wrapped in an IOperationResult,
 * honouring a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Modules.Tutorial.Models;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Tutorial
{
    internal interface IPvpTutorialModelFactory
    {
        Task<IOperationResult<PvpTutorialModel>> CreateAsync(CancellationToken token);
    }
}
