/*
 * Wraps the feature's six server RPCs (open, spin wheels, collect spin rewards, elite unlock
 * impression, collect fish gift and spin daily wheel) behind task-returning methods. Each method
 * hands the request conveyor an RPC address, a factory lambda that builds the request DTO, and
 * execution parameters. The conveyor's task is returned directly without awaiting. Because the
 * request is built inside the lambda, the session id is read from the shared ServerSession when
 * the conveyor invokes the factory, not when the method is called.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.BlitzyFortune.Communication.Dto;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;
using Core.Http;

namespace BB.Features.BlitzyFortune.Communication
{
    internal class BlitzyFortuneApi : IBlitzyFortuneApi
    {
        /// <summary>
        /// The addresses are static, so all instances share them. Each one is created once, at type
        /// initialization, with its own ServerCommunicator and a default RequestPlacement.
        /// </summary>
        private static readonly RpcAddress OpenBlitzyFortuneRpc =
            new RpcAddress(new ServerCommunicator(), "blitzyFortune/open", default(RequestPlacement));
        private static readonly RpcAddress SpinWheelsRpc =
            new RpcAddress(new ServerCommunicator(), "blitzyFortune/spin", default(RequestPlacement));
        private static readonly RpcAddress CollectSpinRewardsRpc =
            new RpcAddress(new ServerCommunicator(), "blitzyFortune/collect", default(RequestPlacement));
        private static readonly RpcAddress SendEliteUnlockImpressionRpc =
            new RpcAddress(new ServerCommunicator(), "blitzyFortune/eliteUnlockAnimationImpression", default(RequestPlacement));
        private static readonly RpcAddress CollectFishGiftRpc =
            new RpcAddress(new ServerCommunicator(), "blitzyFortune/collectFishGift", default(RequestPlacement));
        private static readonly RpcAddress SpinDailyWheelRpc =
            new RpcAddress(new ServerCommunicator(), "blitzyFortune/spinDailyWheel", default(RequestPlacement));

        /// <summary>
        /// This supplies the sid stamped on every request built by the factories below.
        /// </summary>
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;

        public BlitzyFortuneApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }

        public Task<OpenBlitzyFortuneResponse> OpenBlitzyFortuneAsync()
        {
            // Opening sends only the session id. The same RequestExecutionParams(false) is passed
            // on every call in this class.
            return _conveyor.MakeRequestAsync<OpenBlitzyFortuneResponse>(
                OpenBlitzyFortuneRpc,
                () => new OpenBlitzyFortuneRequest
                {
                    sid = _serverSession.SessionId
                },
                new RequestExecutionParams(false)
            );
        }
        
        /// <summary>
        /// The lambda captures the context array by reference, so any change the caller makes to it
        /// before the conveyor builds the request is sent.
        /// </summary>
        public Task<WheelSpinResponse> SpinWheelsAsync(IReadOnlyDictionary<string, string>[] context)
        {
            return _conveyor.MakeRequestAsync<WheelSpinResponse>(
                SpinWheelsRpc,
                () => new WheelSpinRequest
                {
                    sid = _serverSession.SessionId,
                    context = context,
                },
                new RequestExecutionParams(false)
            );
        }

        /// <summary>
        /// This uses the same context shape as the spin call but targets the collect endpoint and
        /// returns a WheelCollectResponse.
        /// </summary>
        public Task<WheelCollectResponse> CollectSpinRewardsAsync(IReadOnlyDictionary<string, string>[] context)
        {
            return _conveyor.MakeRequestAsync<WheelCollectResponse>(
                CollectSpinRewardsRpc,
                () => new WheelCollectRequest
                {
                    sid = _serverSession.SessionId,
                    context = context,
                },
                new RequestExecutionParams(false)
            );
        }

        /// <summary>
        /// The response is deserialized as object, and the method returns a plain Task, so callers
        /// can only await completion.
        /// </summary>
        public Task SendEliteUnlockImpressionAsync()
        {
            return _conveyor.MakeRequestAsync<object>(
                SendEliteUnlockImpressionRpc,
                () => new AuthenticatedRequest()
                {
                    sid = _serverSession.SessionId
                },
                new RequestExecutionParams(false)
            );
        }

        /// <summary>
        /// This sends a bare authenticated request and gets back the Retention module's response
        /// DTO, named by its full namespace.
        /// </summary>
        public Task<Modules.Retention.Communication.Dto.CollectFishGiftResponse> CollectFishGiftAsync()
        {
            return _conveyor.MakeRequestAsync<Modules.Retention.Communication.Dto.CollectFishGiftResponse>(
                CollectFishGiftRpc,
                () => new AuthenticatedRequest
                {
                    sid = _serverSession.SessionId
                },
                new RequestExecutionParams(false)
            );
        }

        /// <summary>
        /// Both the request and the response types come from the DailyWheel module's DTO namespace.
        /// They are fully qualified.
        /// </summary>
        public Task<Modules.DailyWheel.Communication.Dto.DailyWheelSpinResponse> SpinDailyWheelAsync(IReadOnlyDictionary<string, string>[] context)
        {
            return _conveyor.MakeRequestAsync<Modules.DailyWheel.Communication.Dto.DailyWheelSpinResponse>(
                SpinDailyWheelRpc,
                () => new Modules.DailyWheel.Communication.Dto.DailyWheelSpinRequest
                {
                    sid = _serverSession.SessionId,
                    context = context,
                },
                new RequestExecutionParams(false)
            );
        }
    }
}
