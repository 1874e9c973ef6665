/*
 * Calls two server RPCs for feed posts: one fetches the post content for a brag event, the other
 * fetches its posting parameters. Both send the same body, built from the session id, the event
 * type as an int, the native flag and the brag data, with Open Graph always marked enabled.
 */
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Feed.Dto;
using BB.Features.Feed.Model;
using Core.Http;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.Feed.Communication
{
    internal class FeedpostApi : IFeedpostApi
    {
        /// <summary>
        /// Both addresses are static, each has its own ServerCommunicator, and both place the
        /// request in the body.
        /// </summary>
        private static readonly RpcAddress ViralRpc = new RpcAddress(new ServerCommunicator(), "viral/share/brag", RequestPlacement.Body);
        private static readonly RpcAddress FeedpostParamsRpc = new RpcAddress(new ServerCommunicator(), "viral/share/getParams", RequestPlacement.Body);
        private readonly IRequestConveyor _conveyor;
        private readonly ServerSession _session;

        public FeedpostApi(IRequestConveyor conveyor, ServerSession session)
        {
            _conveyor = conveyor;
            _session = session;
        }

        public Task<FeedpostResponse> GetFeedpostAsync(FeedpostEventType type, IReadOnlyDictionary<string, object> data, bool isNative)
        {
            // The request is built by a callback passed to the conveyor. The session id is
            // therefore read whenever the conveyor invokes the callback, not when this method is
            // entered.
            object CreateRequest() => new FeedpostRequest
            {
                sid = _session.SessionId,
                type = (int)type,
                is_native = isNative,
                og_enabled = true,
                data = data
            };

            return _conveyor.MakeRequestAsync<FeedpostResponse>(ViralRpc, CreateRequest, new RequestExecutionParams(false));
        }

        public Task<FeedpostParamsResponse> GetFeedpostParamsAsync(FeedpostEventType type, IReadOnlyDictionary<string, object> data, bool isNative)
        {
            object CreateRequest() => new FeedpostRequest
            {
                sid = _session.SessionId,
                type = (int)type,
                is_native = isNative,
                og_enabled = true,
                data = data
            };

            return _conveyor.MakeRequestAsync<FeedpostParamsResponse>(FeedpostParamsRpc, CreateRequest, new RequestExecutionParams(false));
        }
    }
}
