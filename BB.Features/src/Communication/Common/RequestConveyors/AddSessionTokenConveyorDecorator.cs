/*
 * Conveyor decorator that adds the current session token to every outgoing request before handing
 * it to the wrapped conveyor. All three request variants run the same AddSessionToken step and
 * then forward the other arguments unchanged, so the header is present whichever call style is
 * used. The token is read from ServerSession at request time. A token replaced in the session is
 * therefore sent with the next request without rebuilding the decorator.
 */
using System;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using System.Threading;

namespace BB.Features.Communication.Common.RequestConveyors
{
    public class AddSessionTokenConveyorDecorator : IRequestConveyor
    {
        /// <summary>
        /// Header name under which the token is sent.
        /// </summary>
        private const string SessionTokenKey = "Session-Token";

        private readonly IRequestConveyor _conveyor;
        private readonly ServerSession _serverSession;

        public AddSessionTokenConveyorDecorator(IRequestConveyor conveyor, ServerSession serverSession)
        {
            _conveyor = conveyor;
            _serverSession = serverSession;
        }

        public Task<T> MakeRequestAsync<T>(RpcAddress rpcAddress,
            Func<object> requestDtoFactory,
            RequestExecutionParams reqParams,
            CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            rpcAddress = AddSessionToken(rpcAddress);
            return _conveyor.MakeRequestAsync<T>(rpcAddress, requestDtoFactory, reqParams, cancellationToken);
        }

        public Task<UniformResponse<T>> MakeRequestSafeAsync<T>(RpcAddress rpcAddress,
            Func<object> requestDtoFactory,
            RequestExecutionParams reqParams,
            CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            rpcAddress = AddSessionToken(rpcAddress);
            return _conveyor.MakeRequestSafeAsync<T>(rpcAddress, requestDtoFactory, reqParams, cancellationToken);
        }

        public Task<ApiResponse<T>> MakeRawRequestAsync<T>(RpcAddress rpcAddress,
            Func<object> requestDtoFactory,
            RequestExecutionParams reqParams,
            CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            rpcAddress = AddSessionToken(rpcAddress);
            return _conveyor.MakeRawRequestAsync<T>(rpcAddress, requestDtoFactory, reqParams, cancellationToken);
        }

        /// <summary>
        /// Callers pass on the address that WithHeader returns, not the original argument.
        /// </summary>
        private RpcAddress AddSessionToken(RpcAddress rpcAddress)
        {
            return rpcAddress.WithHeader(SessionTokenKey, _serverSession.SessionToken);
        }
    }
}
