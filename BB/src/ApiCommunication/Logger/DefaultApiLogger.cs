/*
 * Writes API traffic to the "ApiRequestManager" log, choosing the level on each call. Request
 * starts and successful responses go to Info with only the method and request type. When Debug is
 * enabled they go to Debug instead, with a full indented JSON dump of the object. Failed and
 * unparseable responses are logged as errors with the response content, plus an extra Warn dump
 * when Debug is enabled. Execution status is logged only at Debug.
 */
using ApiCommunication.Exceptions;
using ApiCommunication.Network;
using ApiCommunication.Utils;
using BB.Logging;
using Core.Http;
using XLog;

namespace ApiCommunication.Logger
{
    public class DefaultApiLogger: IApiLogger
    {
        private static readonly XLog.Logger Log = LogManager.Default.GetLogger("ApiRequestManager");

        public void OnStart(RpcAddress rpcAddress, object request)
        {
            if (Log.IsEnabled(LogLevel.Debug))
            {
                // The dump is built only inside this branch, so the serialization cost is paid
                // only when Debug output is on.
                Log.Debug($"API request to [{rpcAddress.RpcMethod} - {TryGetCmd(request)}]{System.Environment.NewLine}{ObjectDumper.Dump(request)}");
            }
            else
            {
                Log.Info($"API request to [{rpcAddress.RpcMethod} - {TryGetCmd(request)}]");
            }   
        }

        public void OnExecuted(HttpResponse<string> response)
        {
            if (Log.IsEnabled(LogLevel.Debug))
            {
                Log.Debug($"API request to [{response.Request.Uri}] - StatusCode: {response.StatusCode}");
            }
        }

        public void OnProcessed<T>(RpcAddress rpcAddress, object request, HttpResponse<string> response, UniformResponse<T> apiResponse)
        {
            // IsSuccessful is false both for bare error-code responses and for responses that
            // carry data together with an error code.
            if (!apiResponse.IsSuccessful)
            {
                Log.Error($"API response from [{rpcAddress.RpcMethod} - {TryGetCmd(request)}]. FAIL <?in {response.ResponseTime}ms?>" +
                          $"{System.Environment.NewLine}{DataObfuscationPolicy.ObfuscateJson(apiResponse, true)}");

                // Gated by Debug but written at Warn, so the full dump appears only in debug
                // sessions but at a higher severity.
                if (Log.IsDebugEnabled)    
                    Log.Warn(ObjectDumper.Dump(apiResponse));
            }
            else if (Log.IsEnabled(LogLevel.Debug))
            {
                Log.Debug($"API response from [{rpcAddress.RpcMethod} - {TryGetCmd(request)}]. OK in {response.ResponseTime}ms " +
                          $"{System.Environment.NewLine}{ObjectDumper.Dump(apiResponse)}");
            }
            else
            {
                Log.Info($"API response from [{rpcAddress.RpcMethod} - {TryGetCmd(request)}]. OK in {response.ResponseTime}ms");
            }
        }

        public void OnInvalidResponse(RpcAddress rpcAddress, object request, HttpResponse<string> response,
            InvalidResponseException ex)
        {
            // Reads the raw body text, so a response that failed to parse can still be inspected.
            var responseStr = response.GetResult();
            Log.Error($"Broken API response from [{rpcAddress.RpcMethod} - {TryGetCmd(request)}]. FAIL " +
                      $"<?in {response.ResponseTime}ms ?>{System.Environment.NewLine}{ex}{System.Environment.NewLine}{DataObfuscationPolicy.ObfuscateJson(responseStr, true)}");

            if (Log.IsDebugEnabled)    
                Log.WarnFormat("Response result: {0}", responseStr);
        }

        private static string TryGetCmd(object request)
        {
            // Uses the runtime type name as the command label; for example, an instance of a class
            // LoginRequest shows as "LoginRequest", and a null request shows as the text "null".
            return request == null ? "null" : request.GetType().Name;
        }
    }
}
