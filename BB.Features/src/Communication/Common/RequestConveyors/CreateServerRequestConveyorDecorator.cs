/*
 * Conveyor decorator that wraps each request DTO in a signed ServerRequest envelope before passing
 * it on. The DTO is serialized to JSON with a ts field appended, and that exact string is both
 * signed and stored as params. The envelope also carries the auth key, the client version, a
 * constant isNewClient of 1 and a ruid chosen for the RPC method. The envelope is built once per
 * call, and the inner conveyor receives a factory that returns that same instance.
 */
using System;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication.Common.Model;
using BB.Features.Communication.Utils;
using BB.Features.Ruid;
using Newtonsoft.Json;
using System.Text;
using BB.Networking;
using System.Threading;

namespace BB.Features.Communication.Common.RequestConveyors
{
    public class CreateServerRequestConveyorDecorator : IRequestConveyor
    {
        private readonly IRequestConveyor _conveyor;

        private readonly ISigner _signer;

        private readonly IServerSettings _serverSettings;

        private readonly IRuidProvider _ruidProvider;

        public CreateServerRequestConveyorDecorator(IRequestConveyor conveyor,
            ISigner signer,
            IServerSettings serverSettings,
            IRuidProvider ruidProvider)
        {
            _conveyor = conveyor;
            _signer = signer;
            _serverSettings = serverSettings;
            _ruidProvider = ruidProvider;
        }

        public Task<T> MakeRequestAsync<T>(RpcAddress rpcAddress,
            Func<object> requestDtoFactory,
            RequestExecutionParams reqParams,
            CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            // The DTO factory runs here, eagerly, so every later call of the passed lambda returns
            // the same signature and timestamp.
            var request = CreateServerRequest(rpcAddress.RpcMethod, requestDtoFactory);

            return _conveyor.MakeRequestAsync<T>(rpcAddress, () => request, reqParams, cancellationToken);
        }

        public Task<UniformResponse<T>> MakeRequestSafeAsync<T>(RpcAddress rpcAddress,
            Func<object> requestDtoFactory,
            RequestExecutionParams reqParams,
            CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            var request = CreateServerRequest(rpcAddress.RpcMethod, requestDtoFactory);

            return _conveyor.MakeRequestSafeAsync<T>(rpcAddress, () => request, reqParams, cancellationToken);
        }

        public Task<ApiResponse<T>> MakeRawRequestAsync<T>(RpcAddress rpcAddress, 
            Func<object> requestDtoFactory,
            RequestExecutionParams reqParams,
            CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            var request = CreateServerRequest(rpcAddress.RpcMethod, requestDtoFactory);

            return _conveyor.MakeRawRequestAsync<T>(rpcAddress, () => request, reqParams, cancellationToken);
        }

        private ServerRequest CreateServerRequest(string endPoint, Func<object> requestDtoFactory)
        {
            // The payload must be final before signing, because the signature covers the
            // ts-stamped string exactly as it is placed in params.
            string payload = AppendTimestamp(requestDtoFactory());

            return new ServerRequest
            {
                authkey = _signer.AuthKey,
                sig = _signer.Sign(payload),
                @params = payload,
                clientVersion = _serverSettings.GetClientVersionForServer(),
                isNewClient = 1,
                ruid = _ruidProvider.Get(endPoint)
            };
        }

        private static string AppendTimestamp(object dto)
        {
            string jsonString = JsonConvert.SerializeObject(dto);
            var ts = Time.UnixTimestamp.ToString();

            // Null DTOs and empty objects become {"ts":<ts>}, e.g. {"ts":123}.
            if (dto == null || (jsonString.Equals("{}", StringComparison.Ordinal)))
            {
                return "{\"ts\":" + ts + "}";
            }

            // Non-object JSON such as an array or a string is returned without a timestamp.
            if (string.IsNullOrEmpty(jsonString) || jsonString[0] != '{')
            {
                return jsonString;
            }

            // Copies everything except the closing brace, then appends ,"ts":<ts>}; {"a":1} with
            // ts 123 becomes {"a":1,"ts":123}. The capacity equals the final length exactly.
            int length = jsonString.Length;
            int maxTSSymbolsCount = length + ",\"ts\":".Length + ts.Length;
            return new StringBuilder(jsonString, 0, length - 1, maxTSSymbolsCount).Append(",\"ts\":").Append(ts).Append("}").ToString();
        }
    }
}
