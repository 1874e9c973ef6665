/*
 * Runs the lobby API calls through CallAndConvertAsync from SaveUpCommunicationServiceBase. It
 * hands over the API call, an IPickCrabConverter method that turns the response into a model, a
 * numeric code, an optional view context, the token and a flag, and returns an operation result.
 * Only opening the lobby adds a success callback, which pushes the returned game data into
 * IPickCrabDataUpdater.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.PickCrab.Common;
using BB.Features.PickCrab.Common.Communication;
using BB.Features.PickCrab.Common.Models.Lobby;
using BB.Features.PickCrab.Game.Communication.Contract;
using BB.Features.PickCrab.Lobby.Communication.Contract;
using BB.Features.SaveUpGame.Common;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using Core;

namespace BB.Features.PickCrab.Lobby.Communication
{
    
    internal class PickCrabLobbyCommunicationService: SaveUpCommunicationServiceBase, IPickCrabLobbyCommunicationService
    {
        private readonly IPickCrabLobbyApi _pickCardApi;
        private readonly IPickCrabConverter _pickCrabConverter;
        private readonly IPickCrabDataUpdater _pickCrabDataUpdater;

        public PickCrabLobbyCommunicationService(
            System.Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IPickCrabLobbyApi pickCardApi, 
            IPickCrabConverter pickCrabConverter,
            IPickCrabDataUpdater pickCrabDataUpdater) 
            : base(networkExecutionStrategyBuilderFactory)
        {
            _pickCardApi = pickCardApi;
            _pickCrabConverter = pickCrabConverter;
            _pickCrabDataUpdater = pickCrabDataUpdater;
        }

        public Task<IOperationResult<SaveUpDataModel<PickCrabOpenLobbyModel>>> OpenLobbyAsync(int pickCrabId, IViewContext viewContext, CancellationToken token = default)
        {
            // The open call passes the view context and true, while the close call below passes
            // null and false with a different numeric code.
            return CallAndConvertAsync(
                () => _pickCardApi.OpenAsync(pickCrabId),
                _pickCrabConverter.ConvertToOpenLobbyModel,
                130001,
                viewContext,
                token,
                true,
                onSuccess: (m) =>
                {
                    // A successful result can still carry no data, so the updater runs only when
                    // HasData is true. Otherwise this call leaves the updater alone.
                    if (m.HasData)
                        _pickCrabDataUpdater.UpdateData(m.Data.GameData);
                });
        }
        
        /// <summary>
        /// This call has no onSuccess callback, so closing a game never touches
        /// IPickCrabDataUpdater. Its result wraps FeatureModel[] instead of a lobby model.
        /// </summary>
        public Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> CloseGameAsync(int pickCrabId, CancellationToken token = default)
        {
            return CallAndConvertAsync(
                () => _pickCardApi.CloseAsync(pickCrabId), 
                _pickCrabConverter.ConvertToCloseGameModel,
                130004, 
                null,
                token,
                false);
        }
    }
}
