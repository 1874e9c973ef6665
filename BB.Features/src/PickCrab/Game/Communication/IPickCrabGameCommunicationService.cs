/*
 * Game-side counterpart of the raw API with the same start and pick calls. These also take a view
 * context and a cancellation token, and they yield SaveUpDataModel-wrapped models inside an
 * operation result instead of DTOs.
 */
using BB.Features.PickCrab.Common.Models.Game;
using BB.Features.SaveUpGame.Common;
using Core;
using System.Threading.Tasks;
using System.Threading;

namespace BB.Features.PickCrab.Game.Communication
{
    internal interface IPickCrabGameCommunicationService
    {
        Task<IOperationResult<SaveUpDataModel<PickCrabStartGameModel>>> StartGameAsync(int pickCrabId, int castleNumber, BB.Controllers.IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<SaveUpDataModel<PickCrabPickResultModel>>> PickCrabAsync(int pickCrabId, int crabNumber, BB.Controllers.IViewContext viewContext, CancellationToken token);
    }
}
