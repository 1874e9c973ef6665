/*
 * Issues the dice meta challenge's two server calls, fetching minigame data and playing a throw,
 * through the shared request conveyor. Each RPC address is created once in a static field with its
 * own ServerCommunicator. Each request body comes from a factory lambda that stamps in the current
 * session id. Neither call can be cancelled, because both pass CancellationToken.None.
 */
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using Core.Http;
using BB.Features.Communication;
using BB.Features.MetaChallenge.Common.Communication.Model;

namespace BB.Features.DiceMetaChallange.Infrastructure.Communication
{
    internal class DiceMetaApi : IDiceMetaApi
    {
        private static readonly RpcAddress GetDataRpc =
            new RpcAddress(new ServerCommunicator(),
                "diceMetaEvent/getMiniGameData");

        private static readonly RpcAddress GetThrownDiceDataRpc =
            new RpcAddress(new ServerCommunicator(),
                "diceMetaEvent/playMiniGame");

        private readonly IRequestConveyor _requestConveyor;
        private readonly ServerSession _serverSession;

        public DiceMetaApi(ServerSession serverSession,
            IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        public Task<GetDiceMetaDataResponse> GetDataAsync(int metaChallengeId)
        {
            RequestExecutionParams executionParams = new RequestExecutionParams(false);

            // The body is passed as a delegate, not a built object, so the session id is read
            // whenever the conveyor invokes it rather than when this method runs.
            return _requestConveyor.MakeRequestAsync<GetDiceMetaDataResponse>(GetDataRpc, () =>
                CreateMetaChallengeRequest(metaChallengeId),
                executionParams, CancellationToken.None);
        }

        public Task<GetThrownDiceResultResponse> GetThrownDiceResultAsync(
            int metaChallengeId,
            bool autoRoll)
        {
            RequestExecutionParams executionParams = new RequestExecutionParams(false);

            return _requestConveyor.MakeRequestAsync<GetThrownDiceResultResponse>(GetThrownDiceDataRpc,
                () => CreateDiceThrowRequest(metaChallengeId, autoRoll), executionParams,
                CancellationToken.None);
        }

        private GetMetaChallengeRequest CreateMetaChallengeRequest(int metaChallengeId) =>
            new GetMetaChallengeRequest
            {
                sid = _serverSession.SessionId,
                metaChallengeId = metaChallengeId
            };

        /// <summary>
        /// autoRoll is forwarded unchanged as isAutoRoll, next to the same session id and challenge
        /// id used by the data request.
        /// </summary>
        private GetDiceThrowRequest CreateDiceThrowRequest(int metaChallengeId, bool autoRoll) =>
            new GetDiceThrowRequest
            {
                sid = _serverSession.SessionId,
                metaChallengeId = metaChallengeId,
                isAutoRoll = autoRoll
            };
    }
}
