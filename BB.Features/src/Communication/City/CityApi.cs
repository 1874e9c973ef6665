/*
 * Wraps three city server calls so callers only supply a city id and, for selection, join details.
 * Each method builds its request in a lambda that the shared request conveyor invokes, and that
 * lambda stamps in the current session id from ServerSession. Selection and update checks go
 * through the conveyor's safe variant and come back as UniformResponse wrappers, while the
 * accessibility check uses the plain variant and returns the response body itself.
 */
using ApiCommunication.API;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using BB.Features.Communication.City.Model;
using System.Threading.Tasks;
using ApiCommunication.Network;
using Core.Http;

namespace BB.Features.Communication.City
{
    public class CityApi : ICityApi
    {
        /// <summary>
        /// Only this address lists allowed error codes; how 434 and 460 are treated is up to the
        /// conveyor that receives the address.
        /// </summary>
        private static readonly RpcAddress SelectCityRpc = new RpcAddress(new ServerCommunicator(), "city/select", RequestPlacement.Body)
        {
            AllowedErrorCodes = new long[]
            {
                434,
                460
            }
        };

        private static readonly RpcAddress CheckUpdatesCityRpc = new RpcAddress(new ServerCommunicator(), "city/checkUpdates", RequestPlacement.Body);

        private static readonly RpcAddress CheckAccessibilityCityRpc = new RpcAddress(new ServerCommunicator(), "city/checkAccessibility", RequestPlacement.Body);

        /// <summary>
        /// The session id is read inside each request lambda, so every request carries whatever id
        /// the session holds when the conveyor calls the factory.
        /// </summary>
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;

        public CityApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }

        /// <summary>
        /// All three join arguments go into the request as they are, so null values pass through
        /// unchanged.
        /// </summary>
        public async Task<UniformResponse<SelectRoomResponse>> SelectAsync(int cityId,string joinFriendId,string joinSource,string sourceUuid) =>
            await _conveyor.MakeRequestSafeAsync<SelectRoomResponse>(SelectCityRpc, () => new SelectRoomRequest
            {
                city_id = cityId,
                sid = _serverSession.SessionId,
                user_id = joinFriendId,
                join_source = joinSource,
                source_uuid = sourceUuid
            }, new RequestExecutionParams(isPrivateMessage: false));

        public async Task<UniformResponse<CheckUpdateCityResponse>> CheckUpdateAsync(int cityId) =>
            await _conveyor.MakeRequestSafeAsync<CheckUpdateCityResponse>(CheckUpdatesCityRpc, () => new CheckUpdateCityRequest
            {
                city_id = cityId,
                sid = _serverSession.SessionId
            }, new RequestExecutionParams(isPrivateMessage: false));

        /// <summary>
        /// This request type spells its field cityId, unlike city_id in the other two city
        /// requests.
        /// </summary>
        public async Task<CheckAccessibilityCityResponse> CheckAccessibilityAsync(int cityId) =>
            await _conveyor.MakeRequestAsync<CheckAccessibilityCityResponse>(CheckAccessibilityCityRpc, () => new CheckAccessibilityCityRequest
            {
                cityId = cityId,
                sid = _serverSession.SessionId
            }, new RequestExecutionParams(isPrivateMessage: false));
    }
}
