/*
 * A client for the daily bonus server endpoints: spin, fetch the regular or propose-to-buy wheel,
 * get info, redeem free credits and mark the tier animation as seen. Each method hands an RPC
 * address and a request factory to the request conveyor and returns its task. All but the last put
 * the current server session id in the request.
 */
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.DailyBonus.Communication.Model;
using BB.Features.DailyWheel.Communication.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.DailyBonus.Communication
{
    public class DailyBonusApi : IDailyBonusApi
    {
        /// <summary>
        /// The addresses are static, so every instance shares them, and each one is built with its
        /// own ServerCommunicator.
        /// </summary>
        private static readonly RpcAddress SpinRpc = new RpcAddress(new ServerCommunicator(), "dailyBonus/spin");
        private static readonly RpcAddress GetWheelRpc = new RpcAddress(new ServerCommunicator(), "dailyBonus/getWheel");
        private static readonly RpcAddress GetProposeToBuyWheelRpc = new RpcAddress(new ServerCommunicator(), "dailyBonus/getProposeToBuyWheel");
        private static readonly RpcAddress GetInfoRpc = new RpcAddress(new ServerCommunicator(), "dailyBonus/getInfo");
        private static readonly RpcAddress RedeemFreeCreditsRpc = new RpcAddress(new ServerCommunicator(), "dailyBonus/redeemFreeCredits");
        private static readonly RpcAddress ChangeTierAnimationSeenRpc = new RpcAddress(new ServerCommunicator(), "dailyBonus/changeTierAnimationSeen");
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;

        public DailyBonusApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }

        public Task<RedeemFreeCreditsResponse> RedeemFreeCreditsAsync()
        {
            // The request is built inside a lambda, so the session id is read whenever the
            // conveyor invokes the factory, not when this method is called.
            return _conveyor.MakeRequestAsync<RedeemFreeCreditsResponse>(RedeemFreeCreditsRpc, () => new RedeemFreeCreditsRequest
            {
                sid = _serverSession.SessionId
            });
        }

        public Task<SpinResponse> SpinAsync(string hash, IReadOnlyDictionary<string, string> serverInstrumentationData, int flowType)
        {
            // flowType goes out as a plain int, with no mapping done here.
            return _conveyor.MakeRequestAsync<SpinResponse>(SpinRpc, () => new SpinRequest
            {
                hash = hash,
                server_instrumentation_data = serverInstrumentationData,
                flowType = flowType,
                sid = _serverSession.SessionId
            });
        }

        public Task<WheelResponse> GetWheelAsync()
        {
            // Both wheel calls send the same request shape and expect a WheelResponse, differing
            // only in RPC address.
            return _conveyor.MakeRequestAsync<WheelResponse>(GetWheelRpc, () => new WheelRequest
            {
                sid = _serverSession.SessionId
            });
        }

        public Task<WheelResponse> GetProposeToBuyWheelAsync()
        {
            return _conveyor.MakeRequestAsync<WheelResponse>(GetProposeToBuyWheelRpc, () => new WheelRequest
            {
                sid = _serverSession.SessionId
            });
        }

        public Task<GetInfoResponse> GetInfoAsync()
        {
            return _conveyor.MakeRequestAsync<GetInfoResponse>(GetInfoRpc, () => new GetInfoRequest
            {
                sid = _serverSession.SessionId
            });
        }

        public Task SendChangeTierAnimationSeenRequestAsync()
        {
            // No session id is set on this request here, and the object result is not exposed, so
            // callers learn only of completion or failure.
            return _conveyor.MakeRequestAsync<object>(ChangeTierAnimationSeenRpc, () => new BB.Features.Communication.Common.Model.AuthenticatedRequest());
        }
    }
}
