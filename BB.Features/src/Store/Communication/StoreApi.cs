/*
 * Sends the store's server calls through the request conveyor: session start, update check,
 * balance check and two impression logs. Each method passes a factory lambda rather than a built
 * request, so the session id and other inputs are read whenever the conveyor invokes it. Every RPC
 * sends its payload in the request body, and the addresses are static and so shared by all
 * instances. The impression calls ask for object and return plain Tasks, so their responses are
 * not used.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ApiCommunication.API.Infra;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;
using BB.Features.Store.Communication.Dtos;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using BB.Utils;
using Core.Http;

namespace BB.Features.Store.Communication
{
    public class StoreApi : IStoreApi
    {
        readonly IRequestConveyor _conveyor;
        readonly ServerSession _serverSession;

        /// <summary>
        /// Each address gets its own ServerCommunicator instance, created once when the type is
        /// initialised.
        /// </summary>
        static readonly RpcAddress GetStoreRpc = new RpcAddress(
            new ServerCommunicator(),
            "store/sessionStart",
            RequestPlacement.RequestBody);

        static readonly RpcAddress UpdateStoreRpc = new RpcAddress(
            new ServerCommunicator(),
            "store/checkUpdate",
            RequestPlacement.RequestBody);

        static readonly RpcAddress GetStoreBalanceRpc = new RpcAddress(
            new ServerCommunicator(),
            "store/checkBalanceUpdate",
            RequestPlacement.RequestBody);

        static readonly RpcAddress ImpressionRpc =
            new RpcAddress(new ServerCommunicator(), "store/impression", RequestPlacement.RequestBody);

        static readonly RpcAddress AnimationImpressionRpc = new RpcAddress(
            new ServerCommunicator(),
            "store/animationImpression",
            RequestPlacement.RequestBody);

        public StoreApi(IRequestConveyor conveyor, ServerSession serverSession)
        {
            _conveyor = conveyor;
            _serverSession = serverSession;
        }

        public Task<StoreStartSessionResponseDto> GetStoreAsync(string couponUuid)
        {
            // Always sends exactly one coupon entry, even when couponUuid is null, and in that
            // case the entry's coupon_uuid is null.
            return _conveyor.MakeRequestAsync<StoreStartSessionResponseDto>(
                GetStoreRpc,
                () => new StoreStartSessionRequestDto
                {
                    sid = _serverSession.SessionId,
                    storeParams = new StoreStartSessionRequestStoreParamsDto
                    {
                        coupons = new[] {new RequestCouponDto {coupon_uuid = couponUuid}}
                    }
                });
        }

        public Task<StoreCheckUpdateResponseDto> UpdateStoreAsync(string sessionUuid, IEnumerable<string> couponUuids)
        {
            return _conveyor.MakeRequestAsync<StoreCheckUpdateResponseDto>(
                UpdateStoreRpc,
                () =>
                    new StoreCheckUpdateRequestDto
                    {
                        sid = _serverSession.SessionId,
                        storeParams = new StoreCheckUpdateRequestStoreParamsDto
                        {
                            sessionUUID = sessionUuid,
                            coupons = couponUuids.SelectArray(uuid => new RequestCouponDto {coupon_uuid = uuid})
                        }
                    });
        }

        public Task<StoreCheckBalanceUpdateResponseDto> GetStoreBalanceAsync()
        {
            // The response implements INeedTimestamp, and its setter forwards the value into
            // store_balance, which ConvertBoosts uses for boost expiry.
            return _conveyor.MakeRequestAsync<StoreCheckBalanceUpdateResponseDto>(
                GetStoreBalanceRpc,
                () => new StoreCheckBalanceUpdateRequestDto {sid = _serverSession.SessionId});
        }

        public Task LogImpressionAsync(
            StoreTab storeTab,
            ReadOnlyDictionary<string, string> context,
            StoreOpeningContext storeOpeningContext)
        {
            // The tab is sent as its integer value, and the opening context is converted through
            // GetInstrumentationOpeningContext inside the factory.
            return _conveyor.MakeRequestAsync<object>(
                ImpressionRpc,
                () => new StoreImpressionRequestDto
                {
                    sid = _serverSession.SessionId,
                    storeType = (int) storeTab,
                    context = context,
                    openingSourceData = storeOpeningContext.GetInstrumentationOpeningContext()
                });
        }

        public Task LogAnimationImpressionAsync(StoreTab tab)
        {
            // Same pattern as the impression log, carrying only the session id and the tab's
            // integer value.
            return _conveyor.MakeRequestAsync<object>(
                AnimationImpressionRpc,
                () => new StoreAnimationImpressionRequestDto
                {
                    sid = _serverSession.SessionId,
                    tab = (int) tab
                });
        }
    }
}
