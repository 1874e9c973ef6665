/*
 * Converts a ZuulRpcAddress into the generic RpcAddress and sends it through the shared request
 * conveyor. The user id and session id travel either as headers or as query parameters. That
 * choice is made once in the constructor from IZuulServerServerSettings and stored as a delegate,
 * so later setting changes do not affect an existing instance. Both builders carry over the
 * null-data and non-success flags, serialize the request with JsonConvert.SerializeObject, and
 * send it as application/json.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using Newtonsoft.Json;

namespace BB.Features.Zuul;

public class ZuulRequestConveyor : IZuulRequestConveyor
{
    private const string UserIdField = "UserId";
    private const string SessionIdField = "SessionId";

    private readonly IRequestConveyor _conveyor;
    private readonly GameSession _gameSession;
    private readonly ServerSession _serverSession;
    private readonly Func<ZuulRpcAddress, RpcAddress> _createRpcAddress;

    public ZuulRequestConveyor(IRequestConveyor conveyor,
        GameSession gameSession,
        ServerSession serverSession,
        IZuulServerServerSettings settings)
    {
        _conveyor = conveyor;
        _gameSession = gameSession;
        _serverSession = serverSession;
        _createRpcAddress = ResolveCreateRpcAddressMethod(settings);
    }

    public Task<T> MakeRequestAsync<T>(ZuulRpcAddress zuulRpcAddress, Func<object> requestDtoFactory)
        where T : class
    {
        RpcAddress rpcAddress = _createRpcAddress(zuulRpcAddress);

        // The default CancellationToken means the request cannot be cancelled from here.
        return _conveyor.MakeRequestAsync<T>(
            rpcAddress,
            requestDtoFactory,
            new RequestExecutionParams(false),
            default(CancellationToken));
    }

    private RpcAddress CreateRpcAddressWithHeaderParams(ZuulRpcAddress zuulRpcAddress)
    {
        // These entries are written into the caller's Headers dictionary, which is then handed to
        // the RpcAddress. Any sessionToken placed there by GatewayZuulConveyorDecorator travels in
        // the same set.
        zuulRpcAddress.Headers[UserIdField] = _gameSession.UserProfile.UserId;
        zuulRpcAddress.Headers[SessionIdField] = _serverSession.SessionId;

        var rpcAddress = new RpcAddress(
            ZuulServerCommunicator.Default,
            zuulRpcAddress.RpcMethod,
            zuulRpcAddress.RequestPlacement,
            zuulRpcAddress.HttpMethod,
            zuulRpcAddress.Headers);

        if (zuulRpcAddress.ExpectNullData)
        {
            // WithExpectNullData and WithExpectNonSuccessStatusCode return a new address that is
            // assigned back, so the result must be kept.
            rpcAddress = rpcAddress.WithExpectNullData();
        }

        if (zuulRpcAddress.ExpectNonSuccessStatusCode)
        {
            rpcAddress = rpcAddress.WithExpectNonSuccessStatusCode();
        }

        // The request DTO from the factory is turned into a JSON string by this delegate.
        rpcAddress.CreateQuery = JsonConvert.SerializeObject;

        rpcAddress.MediaType = "application/json";

        return rpcAddress;
    }

    private RpcAddress CreateRpcAddressWithQueryParams(ZuulRpcAddress zuulRpcAddress)
    {
        // Example: method "a/b", user id "u 1" and session id "s" give
        // "a/b?UserId=u%201&SessionId=s".
        var userId = Uri.EscapeUriString(_gameSession.UserProfile.UserId);
        var sessionId = Uri.EscapeUriString(_serverSession.SessionId);
        var rpcMethod = $"{zuulRpcAddress.RpcMethod}?{UserIdField}={userId}&{SessionIdField}={sessionId}";

        // Headers is not passed to this RpcAddress constructor.
        var rpcAddress = new RpcAddress(ZuulServerCommunicator.Default,
                                        rpcMethod,
                                        zuulRpcAddress.RequestPlacement,
                                        zuulRpcAddress.HttpMethod);

        if (zuulRpcAddress.ExpectNullData)
        {
            rpcAddress = rpcAddress.WithExpectNullData();
        }

        if (zuulRpcAddress.ExpectNonSuccessStatusCode)
        {
            rpcAddress = rpcAddress.WithExpectNonSuccessStatusCode();
        }

        rpcAddress.CreateQuery = JsonConvert.SerializeObject;

        rpcAddress.MediaType = "application/json";

        return rpcAddress;
    }

    private Func<ZuulRpcAddress, RpcAddress> ResolveCreateRpcAddressMethod(IZuulServerServerSettings settings)
    {
        // True selects query parameters; false selects headers.
        return settings.UserSessionAsQueryParams
            ? new Func<ZuulRpcAddress, RpcAddress>(CreateRpcAddressWithQueryParams)
            : new Func<ZuulRpcAddress, RpcAddress>(CreateRpcAddressWithHeaderParams);
    }
}
