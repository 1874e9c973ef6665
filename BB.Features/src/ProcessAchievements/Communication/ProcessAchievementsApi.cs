/*
 * Calls the city/processAchievements RPC for one city through the request conveyor, sending the
 * city id and the session id in the request body. The response type exposes its reward list and
 * the woo data of its city modules through two IDataEnumerator implementations. Each
 * implementation returns an empty sequence when its part is absent.
 */
namespace BB.Features.ProcessAchievements.Communication
{
    using System.Threading.Tasks;
    using Core.Http;
    using global::ApiCommunication.API.Infra.Communicators;
    using global::ApiCommunication.API.Infra.Conveyor;
    using global::ApiCommunication.Network;
    using BB.Features.Communication;
    using BB.Features.Communication.Authentication.Dto;
    using BB.Features.Communication.Common.Model;
    using BB.Features.Communication.Rewards.Dto;

    internal class ProcessAchievementsApi : IProcessAchievementsApi
    {
        /// <summary>
        /// One static address is shared by every API instance.
        /// </summary>
        private static readonly RpcAddress ProcessAchievementsRpc = new RpcAddress(new ServerCommunicator(), "city/processAchievements", RequestPlacement.InRequestBody);
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        public ProcessAchievementsApi(ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        public Task<ProcessAchievementsResponse> ProcessAchievementsAsync(int cityId)
        {
            // The factory reads SessionId when it is invoked, not when this method is called.
            System.Func<object> requestFactory = () => new ProcessAchievementsRequest { city_id = cityId, sid = _serverSession.SessionId };
            return _requestConveyor.MakeRequestAsync<ProcessAchievementsResponse>(ProcessAchievementsRpc, requestFactory, new RequestExecutionParams(false));
        }
    }

    public class ProcessAchievementsRequest : AuthenticatedRequestBase
    {
        public int city_id;
    }

    public class ProcessAchievementsResponse : IDataEnumerator<RewardDto>,
        IDataEnumerator<WooDto>
    {
        public RewardDto[] rewards;
        public CityModuleDto city_modules;

        public System.Collections.Generic.IEnumerable<RewardDto> Enumerate()
        {
            // A missing rewards array yields an empty sequence instead of null.
            return rewards ?? System.Linq.Enumerable.Empty<RewardDto>();
        }

        System.Collections.Generic.IEnumerable<WooDto> IDataEnumerator<WooDto>.Enumerate()
        {
            if (city_modules != null)
            {
                // Yields exactly one element, the woo value, even when that value is null.
                return new[] { city_modules.woo };
            }

            return System.Linq.Enumerable.Empty<WooDto>();
        }
    }
}
