/*
 * Sends the four dice server calls (getData, roll, close, booster) through the request conveyor.
 * Each method passes a static RpcAddress, a lambda that builds the request DTO and the same
 * RequestExecutionParams(false). The lambda reads SessionId only when the conveyor invokes it, so
 * the request carries the session id current at that moment. The conveyor returns the typed
 * response task.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Dice.Communication.Dtos;
using BB.Features.Dice.Communication.Dtos.GetData;
using BB.Features.Dice.Communication.Dtos.Roll;
using BB.Features.Dice.Communication.Requests;

namespace BB.Features.Dice.Communication.Api
{
    internal class DiceApi : IDiceApi
    {
        private readonly IRequestConveyor _requestConveyor;
        private readonly ServerSession _serverSession;

        public DiceApi(IRequestConveyor requestConveyor, ServerSession serverSession)
        {
            _requestConveyor = requestConveyor;
            _serverSession = serverSession;
        }

        public Task<GetDataResponse> GetDataAsync(int diceId)
        {
            // The DTO is built inside the lambda, so SessionId is read each time the conveyor
            // calls it, not when GetDataAsync is called.
            return _requestConveyor.MakeRequestAsync<GetDataResponse>(GetDataRpc,
                () => new GetDataRequestDto
                {
                    sid = _serverSession.SessionId,
                    diceId = diceId
                },
                new RequestExecutionParams(false));
        }

        /// <summary>
        /// Besides the session and dice id, the roll request carries configurationHash and
        /// isAutoRoll exactly as given.
        /// </summary>
        public Task<RollDiceResponse> RollAsync(int diceId, string configurationHash, bool isAutoRoll)
        {
            return _requestConveyor.MakeRequestAsync<RollDiceResponse>(RollPrc,
                () => new RollDiceRequestDto
                {
                    configurationHash = configurationHash,
                    sid = _serverSession.SessionId,
                    diceId = diceId,
                    isAutoRoll = isAutoRoll
                },
                new RequestExecutionParams(false));
        }

        public Task<DiceCloseResponse> CloseAsync(int diceId)
        {
            return _requestConveyor.MakeRequestAsync<DiceCloseResponse>(CloseRpc,
                () => new DiceCloseRequestDto
                {
                    sid = _serverSession.SessionId,
                    diceId = diceId
                },
                new RequestExecutionParams(false));
        }

        /// <summary>
        /// Like getData and close, the booster request carries only the session id and dice id.
        /// </summary>
        public Task<DiceBoosterResponse> TriggerBoosterAsync(int diceId)
        {
            return _requestConveyor.MakeRequestAsync<DiceBoosterResponse>(BoosterRpc,
                () => new DiceBoosterRequestDto
                {
                    sid = _serverSession.SessionId,
                    diceId = diceId
                },
                new RequestExecutionParams(false));
        }

        /// <summary>
        /// Static fields, shared by every DiceApi instance; each pairs a ServerCommunicator created
        /// at class initialization with a dice endpoint name.
        /// </summary>
        private static readonly RpcAddress GetDataRpc = new RpcAddress(new ServerCommunicator(), "dice/getData");
        private static readonly RpcAddress RollPrc = new RpcAddress(new ServerCommunicator(), "dice/roll");
        private static readonly RpcAddress CloseRpc = new RpcAddress(new ServerCommunicator(), "dice/close");
        private static readonly RpcAddress BoosterRpc = new RpcAddress(new ServerCommunicator(), "dice/booster");
    }
}
