/*
 * Describes how to call one server method: the communicator and method name, where the request
 * goes (body or query string), the HTTP verb, headers, timeout and expectation flags. The readonly
 * core is set once through a chain of constructors. The chain defaults to a body-placed POST with
 * no headers, all flags off and no timeout. Each With method returns a new instance that differs
 * in one setting and copies the mutable public fields across, leaving the original unchanged. The
 * private constructor rejects GET with any placement other than QueryString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApiCommunication.API.Infra.Communicators;
using Core.Http;
using Telrania.Http.Request;

namespace ApiCommunication.Network
{
    public class RpcAddress
    {
        public readonly IServerCommunicator ServerCommunicator;
        public readonly string RpcMethod;
        public readonly RequestPlacement RequestPlacement;
        public readonly HttpMethod HttpMethod;

        /// <summary>
        /// Timeout only matters when UseTimeout is true; the default chain leaves it at
        /// TimeSpan.Zero with UseTimeout false.
        /// </summary>
        public readonly bool UseTimeout;
        public readonly TimeSpan Timeout;
        public readonly bool ExpectNullData;
        public readonly bool ExpectNonSuccessStatusCode;
        public readonly bool NoCache;

        public readonly IReadOnlyDictionary<string, string> Headers;
        /// <summary>
        /// Defaults to form URL encoding. Because the field can be reassigned on an existing
        /// instance, the change is seen by every holder of that instance.
        /// </summary>
        public string MediaType = "application/x-www-form-urlencoded";
        public Func<object, string> CreateQuery;
        public bool IgnoreErrorCodes;
        /// <summary>
        /// The With methods copy the array reference, not its contents, so the original and each
        /// derived instance share one array.
        /// </summary>
        public long[] AllowedErrorCodes = Array.Empty<long>();

        /// <summary>
        /// A POST whose request goes in the body.
        /// </summary>
        public RpcAddress(IServerCommunicator serverCommunicator, string method)
            : this(serverCommunicator, method, RequestPlacement.Body)
        {
        }

        /// <summary>
        /// The verb is always POST here, so any placement is accepted.
        /// </summary>
        public RpcAddress(IServerCommunicator serverCommunicator, string rpcMethod, RequestPlacement requestPlacement)
            : this(serverCommunicator, rpcMethod, requestPlacement, HttpMethod.POST)
        {
        }

        public RpcAddress(IServerCommunicator serverCommunicator, string rpcMethod,
            RequestPlacement requestPlacement, HttpMethod httpMethod)
            : this(serverCommunicator, rpcMethod, requestPlacement, httpMethod, new Dictionary<string, string>())
        {
        }

        /// <summary>
        /// The dictionary is kept by reference as the read-only Headers view, so later changes the
        /// caller makes to it show through. WithHeader works on a copy instead.
        /// </summary>
        public RpcAddress(IServerCommunicator serverCommunicator, string rpcMethod, RequestPlacement requestPlacement,
    HttpMethod httpMethod, Dictionary<string, string> headers)
    : this(serverCommunicator, rpcMethod, requestPlacement, httpMethod, headers, false, false, false, TimeSpan.Zero, false)
        {
        }

        private RpcAddress(IServerCommunicator serverCommunicator, string rpcMethod, RequestPlacement requestPlacement,
            HttpMethod httpMethod, IReadOnlyDictionary<string, string> headers, bool expectNullData,
            bool expectNonSuccessStatusCode, bool useTimeout, TimeSpan timeout, bool noCache)
        {
            ServerCommunicator = serverCommunicator;
            RpcMethod = rpcMethod;
            RequestPlacement = requestPlacement;
            HttpMethod = httpMethod;
            Headers = headers;
            ExpectNullData = expectNullData;
            ExpectNonSuccessStatusCode = expectNonSuccessStatusCode;
            UseTimeout = useTimeout;
            Timeout = timeout;
            NoCache = noCache;
            // The check runs after every field is assigned, and each public constructor and With
            // method goes through it. For example, GET with RequestPlacement.Body throws
            // NotSupportedException, so no instance with that combination can exist.
            if (httpMethod == HttpMethod.GET && requestPlacement != RequestPlacement.QueryString)
            {
                throw new NotSupportedException("Use only QueryString request placement with GET method");
            }
        }


        public override string ToString()
        {
            // For example, method "user/checkUpdates" on a communicator whose ToString gives X
            // prints "user/checkUpdates @ X".
            return $"{RpcMethod} @ {ServerCommunicator}";
        }

        public RpcAddress WithTimeout(TimeSpan timeout)
        {
            // Passes true for UseTimeout, so any timeout, even TimeSpan.Zero, turns timeout
            // handling on.
            return new RpcAddress(ServerCommunicator, RpcMethod, RequestPlacement, HttpMethod, Headers, ExpectNullData,
                ExpectNonSuccessStatusCode, true, timeout, NoCache)
            {
                AllowedErrorCodes = AllowedErrorCodes,
                CreateQuery = CreateQuery,
                IgnoreErrorCodes = IgnoreErrorCodes,
                MediaType = MediaType
            };
        }

        /// <summary>
        /// Changes only ExpectNullData. Every other setting, including an earlier timeout, carries
        /// over, so With calls can be chained in any order.
        /// </summary>
        public RpcAddress WithExpectNullData()
        {
            return new RpcAddress(ServerCommunicator, RpcMethod, RequestPlacement, HttpMethod, Headers, true,
                ExpectNonSuccessStatusCode, UseTimeout, Timeout, NoCache)
            {
                AllowedErrorCodes = AllowedErrorCodes,
                CreateQuery = CreateQuery,
                IgnoreErrorCodes = IgnoreErrorCodes,
                MediaType = MediaType
            };
        }

        public RpcAddress WithExpectNonSuccessStatusCode()
        {
            return new RpcAddress(ServerCommunicator, RpcMethod, RequestPlacement, HttpMethod, Headers, ExpectNullData,
                true, UseTimeout, Timeout, NoCache)
            {
                AllowedErrorCodes = AllowedErrorCodes,
                CreateQuery = CreateQuery,
                IgnoreErrorCodes = IgnoreErrorCodes,
                MediaType = MediaType
            };
        }

        public RpcAddress WithNoCache()
        {
            return new RpcAddress(ServerCommunicator, RpcMethod, RequestPlacement, HttpMethod, Headers, ExpectNullData,
                ExpectNonSuccessStatusCode, UseTimeout, Timeout, true)
            {
                AllowedErrorCodes = AllowedErrorCodes,
                CreateQuery = CreateQuery,
                IgnoreErrorCodes = IgnoreErrorCodes,
                MediaType = MediaType
            };
        }

        public RpcAddress WithHeader(string key, string value)
        {
            // Copies the headers so the source instance and the dictionary it was built from stay
            // unchanged. The indexer assignment replaces an existing key rather than throwing on a
            // duplicate.
            var copy = Headers.ToDictionary(entry => entry.Key, entry => entry.Value);
            copy[key] = value;

            return new RpcAddress(ServerCommunicator, RpcMethod, RequestPlacement, HttpMethod, copy,
                ExpectNullData, ExpectNonSuccessStatusCode, UseTimeout, Timeout, NoCache)
            {
                AllowedErrorCodes = AllowedErrorCodes,
                CreateQuery = CreateQuery,
                IgnoreErrorCodes = IgnoreErrorCodes,
                MediaType = MediaType
            };
        }
    }
}
