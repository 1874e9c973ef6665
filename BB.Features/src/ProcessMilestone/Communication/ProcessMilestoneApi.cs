/*
 * Sends the milestone-processing call to the user/processMilestones RPC through the request
 * conveyor and returns the typed response task without awaiting it.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;

namespace BB.Features.ProcessMilestone.Communication
{
    public class ProcessMilestoneApi : IProcessMilestoneApi
    {
        private static readonly RpcAddress ProcessMilestoneRpc =
            new RpcAddress(new ServerCommunicator(), "user/processMilestones");

        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        public ProcessMilestoneApi(ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        public Task<ProcessMilestoneResponse> ProcessAsync()
        {
            // The body is built by a local function handed to the conveyor, so the session id is
            // read when the conveyor invokes it, not when ProcessAsync is called.
            object BuildMessage() => new ProcessMilestoneRequest {sid = _serverSession.SessionId};

            var task = _requestConveyor.MakeRequestAsync<ProcessMilestoneResponse>(ProcessMilestoneRpc, BuildMessage, new RequestExecutionParams(false));

            return task;
        }
    }
}
