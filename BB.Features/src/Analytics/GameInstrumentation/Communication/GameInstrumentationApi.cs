/*
 * Sends game instrumentation events to the server through the request conveyor. There are two RPC
 * addresses: one for single custom events and one for instrument-client batches keyed by event
 * name. Both calls build their request in a delegate that the conveyor invokes. Both pass
 * CancellationToken.None, so callers cannot cancel them. The request and response DTOs are defined
 * below.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;

namespace BB.Features.Analytics.GameInstrumentation.Communication
{
    internal class GameInstrumentationApi : IGameInstrumentationApi
    {
        /// <summary>
        /// The two addresses are static, so every instance shares them, and each was created with
        /// its own ServerCommunicator when the type initialized. WithExpectNullData marks the
        /// response data as expected to be null.
        /// </summary>
        private static readonly RpcAddress ErrorReportRpc =
            new RpcAddress(new ServerCommunicator(), "Instrumentclient/customEvent").WithExpectNullData();

        private static readonly RpcAddress InstrumentClientRpc =
            new RpcAddress(new ServerCommunicator(), "Instrumentclient").WithExpectNullData();

        private readonly IRequestConveyor _requestConveyor;
        private readonly ServerSession _serverSession;

        public GameInstrumentationApi(
            IRequestConveyor requestConveyor,
            ServerSession serverSession)
        {
            _requestConveyor = requestConveyor;
            _serverSession = serverSession;
        }

        public Task<SendCustomEventResponse> SendCustomEventAsync(string eventName, IReadOnlyDictionary<string, object> parameters)
        {
            // The session id is read when the conveyor invokes this delegate, not when
            // SendCustomEventAsync is called.
            Func<object> getRequest = () => new SendCustomEventRequest
            {
                sid = _serverSession.SessionId,
                name = eventName,
                data = parameters
            };
            return _requestConveyor.MakeRequestAsync<SendCustomEventResponse>(
                ErrorReportRpc,
                getRequest,
                new RequestExecutionParams(false),
                CancellationToken.None);
        }

        public Task<SendCustomEventResponse> SendInstrumentClientEventAsync(string eventName, IReadOnlyDictionary<string, object> eventParameters)
        {
            // Wraps the parameters in a one-element array under the event name. For example,
            // eventName "x" with parameters p becomes {"x": [p]}.
            var events = new Dictionary<string, IReadOnlyDictionary<string, object>[]>
            {
                {eventName, new []{eventParameters}}
            };
            Func<object> getRequest = () => new SendInstrumentClientRequest
            {
                sid = _serverSession.SessionId,
                events = events
            };
            return _requestConveyor.MakeRequestAsync<SendCustomEventResponse>(
                InstrumentClientRpc,
                getRequest,
                new RequestExecutionParams(false),
                CancellationToken.None);
        }
    }

    public class SendCustomEventRequest : AuthenticatedRequestBase
    {
        public string name;
        public IReadOnlyDictionary<string, object> data;
    }

    public class SendCustomEventResponse
    {
        /// <summary>
        /// Defaults to false, so it stays false when the server returns no data.
        /// </summary>
        public bool processed = false;
    }

    public class SendInstrumentClientRequest : AuthenticatedRequestBase
    {
        public IReadOnlyDictionary<string, IReadOnlyDictionary<string, object>[]> events;
    }
}
