/*
 * Sets up packs on a minigame view and reports an operation result, or sets up one pack view from
 * a pack model as a plain task with no result.
 */
using Core;
using BB.Features.PickPack.Communication.Models.Pack;
using BB.Features.PickPack.Views;
using BB.Features.PickPack.Views.Packs;
using System.Threading.Tasks;
using System.Threading;

namespace BB.Features.PickPack.Commands
{
    internal interface ISetupPacksCommand
    {
        Task<IOperationResult> SetupPacksAsync(IMinigameView minigameView, CancellationToken token);

        Task SetupPackAsync(IPackView pack, PackModelBase packModel, CancellationToken token);
    }
}
