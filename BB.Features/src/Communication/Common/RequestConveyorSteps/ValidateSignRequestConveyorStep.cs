/*
 * Request step that checks the signature of successful responses. It runs the rest of the pipeline
 * first. If the response reports success, it parses the raw body into sig and payload and asks the
 * validator to match them. A mismatch replaces the result with a WrongSignatureException response
 * that carries the same address and HTTP response.
 */
using System;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication.Common;
using BB.Networking;

namespace BB.Features.Communication.Common.RequestConveyorSteps
{
    public class ValidateSignRequestConveyorStep : IRequestConveyorStep
    {
        private readonly ISignedResponseParser _signedResponseParser;

        private readonly IValidator _validator;

        public ValidateSignRequestConveyorStep(ISignedResponseParser signedResponseParser,
            IValidator validator)
        {
            _signedResponseParser = signedResponseParser;
            _validator = validator;
        }

        public async Task<ApiResponse<T>> ProcessAsync<T>(Func<Task<ApiResponse<T>>> func,
            RequestExecutionParams reqParams)
        {
            var response = await func();

            // Any failure reported by EnsureSuccess returns the original response untouched, and
            // the signature check is skipped.
            try
            {
                response.EnsureSuccess();
            }
            catch (Exception)
            {
                return response;
            }

            var rawResponse = response.HttpResponse.GetResult();
            var signedResponse =  _signedResponseParser.Parse(rawResponse);

            if (_validator.Validate(signedResponse.payload, signedResponse.sig))
            {
                return response;
            }

            return new ApiResponse<T>(response.RpcAddress, response.HttpResponse,   new WrongSignatureException("Response signature is wrong", response.HttpResponse.Request.Uri));
        }
    }
}
