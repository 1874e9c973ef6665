/*
 * Request step that repeats a call while the response fails with a server validation error, and
 * reports each such failure. A failure counts as a validation error when its error code can be
 * converted and its converted description equals 6201. Each one is sent to the silent error
 * handler as error 6205, with the URI from the policy helper and the attempt number.
 */
using System;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Exceptions;
using ApiCommunication.Network;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Logging;
using DynamicConfig;

namespace BB.Features.Communication.Common.RequestConveyors
{
    public class HandleServerValidationExceptionRequestConveyorStep : IRequestConveyorStep
    {
        private readonly int _attemptsCount;

        private readonly IErrorDescriptionToErrorCodeConverter _codeConverter;

        private readonly ISilentErrorHandler _errorHandler;

        public HandleServerValidationExceptionRequestConveyorStep(IDynamicConfig dynamicConfig,
            IErrorDescriptionToErrorCodeConverter codeConverter,
            ISilentErrorHandler errorHandler)
        {
            // Total number of calls allowed, read once from dynamic config at construction.
            _attemptsCount = dynamicConfig.Get<int> ("game:request_server_validation_failure_attempt_count");
            _codeConverter = codeConverter;
            _errorHandler = errorHandler;
        }

        public async Task<ApiResponse<T>> ProcessAsync<T>(Func<Task<ApiResponse<T>>> func,
            RequestExecutionParams reqParams)
        {
            int retries = _attemptsCount - 1;
            // With a count of 3, there are two checked calls and then a final unchecked one; a
            // count of 1 or less skips the loop and makes a single call. Success and other API
            // errors return at once; non-API exceptions from EnsureSuccess propagate.
            while (retries-- > 0)
            {
                var response = await func();
                try
                {
                    response.EnsureSuccess();
                    return response;
                }
                catch (ApiResponseException e)
                {
                    if (IsServerValidationException(e))
                    {                      
                        var uri = DataObfuscationPolicy.ObfuscateUri(e.Uri);
                        _errorHandler.Handle(new ReportableError(6205,
                            $"Uri:{uri}; request retry #{_attemptsCount-retries}",
                            e)
                        {
                            ErrorContext = new ApiResponseErrorContext(uri, e.ErrorDescription)
                        });
                        continue; // if it is a server validation exception - we exactly need to retry to send it exactly once after additional preparation some steps above
                    }
                }

                return response;
            }

            // The last attempt is returned as it is, whatever its outcome.
            return await func();
        }

        private bool IsServerValidationException(ApiResponseException e)
        {
            return _codeConverter.CanConvert((int) e.ErrorCode) &&
                   _codeConverter.Convert(e.ErrorDescription) == 6201;
        }
    }
}
