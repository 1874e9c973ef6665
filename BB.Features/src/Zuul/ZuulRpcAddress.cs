/*
 * Describes one Zuul RPC call: method path, where the request data goes, the HTTP verb, and
 * whether null data or a non-success status is expected. The default call is a POST with the data
 * in the body. The conveyor and its decorators add headers to the instance, so it doubles as
 * mutable per-call state.
 */
using System.Collections.Generic;
using Core.Http;
using Telrania.Http.Request;

namespace BB.Features.Zuul
{
    public class ZuulRpcAddress
    {
        public readonly string RpcMethod;
        public readonly RequestPlacement RequestPlacement;
        public readonly HttpMethod HttpMethod;
        public readonly bool ExpectNullData;
        public readonly bool ExpectNonSuccessStatusCode;
        /// <summary>
        /// A new dictionary is created per instance and filled by the conveyors with user, session
        /// and token entries. Reusing one instance across calls keeps earlier values until they are
        /// overwritten.
        /// </summary>
        public Dictionary<string, string> Headers;

        public ZuulRpcAddress(
            string rpcMethod,
            RequestPlacement requestPlacement = RequestPlacement.Body,
            HttpMethod httpMethod = HttpMethod.Post,
            bool expectNullData = false,
            bool expectNonSuccessStatusCode = false,
            bool usesAuthorization = false,
            bool doesNotShowErrors = false,
            bool needSid = false,
            bool needAuth = false,
            bool requireApiKey = false,
            bool isRequiresToken = false,
            bool isActionable = false)
        {
            RpcMethod = rpcMethod;
            RequestPlacement = requestPlacement;
            HttpMethod = httpMethod;
            ExpectNullData = expectNullData;
            ExpectNonSuccessStatusCode = expectNonSuccessStatusCode;
            Headers = new Dictionary<string, string>();
        }
    }
}
