/*
 * Sends the tutorial save and skip calls through the request conveyor to two fixed server
 * endpoints. Each call builds an authenticated request from the current server session and returns
 * the conveyor's task without inspecting the response.
 */
namespace BB.Features.Tutorial.Communication
{
    using System.Threading.Tasks;
    using global::ApiCommunication.API.Infra.Communicators;
    using global::ApiCommunication.API.Infra.Conveyor;
    using global::ApiCommunication.Network;
    using BB.Features.Communication;
    using BB.Features.Tutorial.Steps;
    using Core.Http;

    internal class TutorialApi : ITutorialApi
    {
        /// <summary>
        /// Static and created once, so both endpoints are shared by every instance.
        /// </summary>
        private static readonly RpcAddress SaveTutorialRpc = new RpcAddress(new ServerCommunicator(), "tutorial/save", default(RequestPlacement));
        private static readonly RpcAddress SkipTutorialRpc = new RpcAddress(new ServerCommunicator(), "tutorial/skipTutorial", default(RequestPlacement));

        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;

        public TutorialApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }

        public Task CompleteTutorialAsync(TutorialStepId stepId)
        {
            // The request is built inside a factory, so the session id is read when the conveyor
            // builds the request rather than when this method is called.
            return _conveyor.MakeRequestSafeAsync<CompleteTutorialResponse>(SaveTutorialRpc, () => new CompleteTutorialRequest
            {
                sid = _serverSession.SessionId,
                eventId = (int)stepId
            }, new RequestExecutionParams(false));
        }

        public Task SkipTutorialAsync()
        {
            return _conveyor.MakeRequestSafeAsync<SkipTutorialResponse>(SkipTutorialRpc, () => new SkipTutorialRequest
            {
                sid = _serverSession.SessionId
            }, new RequestExecutionParams(false));
        }
    }
}
