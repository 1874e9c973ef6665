/*
 * Sends a trivia answer to the server through the request conveyor and returns the typed response.
 */
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Bingo.RoomModules.Trivia.Common.Dtos;
using BB.Features.Communication;
using Core.Http;

namespace BB.Bingo.RoomModules.Trivia.Common.Communication
{
    internal class ProcessTriviaAnswerApi : IProcessTriviaAnswerApi
    {
        /// <summary>
        /// Static, so one RPC address for the answer endpoint is built once and shared by all
        /// instances.
        /// </summary>
        private static readonly RpcAddress ProcessAnswerRpc = new RpcAddress(
            new ServerCommunicator(), "daubToCollect/triviaAnswer", RequestPlacement.Default
        );

        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        public ProcessTriviaAnswerApi(ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        public Task<ProcessTriviaAnswerResponse> ProcessAsync(int answerId, int quesiotnId)
        {
            // Local function the conveyor calls to build the request, so the session id is read
            // when it runs, not when ProcessAsync is called. The question id goes first to the
            // request and the answer id second, the reverse of ProcessAsync's parameters.
            object RequestProvider()
            {
                return new ProcessTriviaAnswerRequest(quesiotnId, answerId)
                {
                    sid = _serverSession.SessionId
                };
            }

            return _requestConveyor.MakeRequestAsync<ProcessTriviaAnswerResponse>(
                ProcessAnswerRpc, RequestProvider, new RequestExecutionParams(false),
                CancellationToken.None);
        }
    }
}
