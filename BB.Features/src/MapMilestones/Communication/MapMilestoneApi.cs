/*
 * Sends the two milestone objective calls to the server through the request conveyor, each with
 * the current session id and the given objective ids.
 */
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.MapMilestones.Communication.Dto;
using Core.Http;

namespace BB.Features.MapMilestones.Communication
{
    public class MapMilestoneApi : IMapMilestoneApi
    {
        /// <summary>
        /// These addresses are static and shared by all instances, and both use query placement.
        /// The call that marks objectives viewed goes to the impressionObjectiveOpen endpoint.
        /// </summary>
        private static readonly RpcAddress CollectObjectivesRpc = new RpcAddress(new ServerCommunicator(), "cityMilestone/collectObjectiveRewards", RequestPlacement.Query);
        private static readonly RpcAddress ImpressionObjectiveOpenRpc = new RpcAddress(new ServerCommunicator(), "cityMilestone/impressionObjectiveOpen", RequestPlacement.Query);
        
        private readonly IRequestConveyor _requestConveyor;
        private readonly ServerSession _serverSession;

        public MapMilestoneApi(
            IRequestConveyor requestConveyor,
            ServerSession serverSession)
        {
            _requestConveyor = requestConveyor;
            _serverSession = serverSession;
        }

        public Task<CollectObjectiveRewardsResponse> CollectObjectivesAsync(int[] objectiveIds)
        {
            return _requestConveyor.MakeRequestAsync<CollectObjectiveRewardsResponse>(
                CollectObjectivesRpc,
                () => new CollectObjectiveRewardsRequest
                      {
                          sid = _serverSession.SessionId,
                          objective_ids = objectiveIds
                      },
                new RequestExecutionParams(false),
                default(CancellationToken));
        }
        public Task<MarkObjectivesAsViewedResponse> MarkObjectivesAsViewedAsync(int[] objectiveIds)
        {
            return _requestConveyor.MakeRequestAsync<MarkObjectivesAsViewedResponse>(
                ImpressionObjectiveOpenRpc,
                () => new MarkObjectivesAsViewedRequest
                      {
                          sid = _serverSession.SessionId,
                          objective_ids = objectiveIds
                      },
                new RequestExecutionParams(true),
                default(CancellationToken));
        }
    }
}
