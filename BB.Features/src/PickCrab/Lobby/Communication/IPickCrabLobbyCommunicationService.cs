/*
 * Lobby counterpart of the raw API that returns converted models in SaveUpDataModel inside an
 * operation result. Opening also takes a view context, while closing yields an array of feature
 * models.
 */
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.PickCrab.Common.Models.Lobby;
using BB.Features.SaveUpGame.Common;
using Core;
using System.Threading.Tasks;
using System.Threading;

namespace BB.Features.PickCrab.Lobby.Communication
{
    internal interface IPickCrabLobbyCommunicationService
    {
        Task<IOperationResult<SaveUpDataModel<PickCrabOpenLobbyModel>>> OpenLobbyAsync(int pickCrabId, BB.Controllers.IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> CloseGameAsync(int pickCrabId, CancellationToken token);
    }
}
