/*
 * Client for the quest check-updates RPC. It sends a request holding only the session id through
 * the shared conveyor and returns the typed response. The address is static and shared across
 * instances.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication.Common.Model;
using BB.Features.Communication.Quests.Model;
using Core.Http;

namespace BB.Features.Communication.Quests
{
    public class QuestApi : IQuestApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;
        private static readonly RpcAddress QuestUpdatesRpc = new RpcAddress(new ServerCommunicator(), "userQuest/checkUpdates");

        public QuestApi(IRequestConveyor conveyor, ServerSession serverSession)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }
        
        public Task<QuestUpdatesResponse> CheckUpdatesAsync()
        {
            // The factory lambda delays reading SessionId until the conveyor builds the request.
            return _conveyor.MakeRequestAsync<QuestUpdatesResponse>(
                QuestUpdatesRpc,
                () => new QuestUpdatesRequest
                {
                    sid = _serverSession.SessionId
                }
            );
        }
    }
}
