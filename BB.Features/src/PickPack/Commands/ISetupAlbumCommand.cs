/*
 * Two async setup steps that report operation results: fill the views cache, and set up the album
 * on a minigame view.
 */
using Core;
using BB.Features.PickPack.Views;
using System.Threading.Tasks;
using System.Threading;

namespace BB.Features.PickPack.Commands
{
    internal interface ISetupAlbumCommand
    {
        Task<IOperationResult> SetupViewsCacheAsync(CancellationToken token);

        Task<IOperationResult> SetupAlbumAsync(IMinigameView minigameView, CancellationToken token);
    }
}
