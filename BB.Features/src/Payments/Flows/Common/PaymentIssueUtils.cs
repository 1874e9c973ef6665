/*
 * Records server failure details through a caller-supplied key/value callback. The endpoint id is
 * attached first. Then the URI is attached, plus either an API error code or an HTTP status code,
 * depending on the caught exception's type.
 */
using ApiCommunication.Exceptions;
using Core;
using System;

namespace BB.Features.Payments.Flows.Common
{
    internal static class PaymentIssueUtils
    {
        public static void AttachServerException(string endpointId, Exception exception, Action<string, object> attachAction)
        {
            attachAction.Invoke("payment_server_endpoint_id", endpointId);
            // Other exception types, and null, match no case, so only the endpoint id is attached.
            switch (exception)
            {
                case ApiResponseException apiResponseException:
                    attachAction.Invoke("payment_server_uri", apiResponseException.Uri);
                    attachAction.Invoke("payment_server_error_code", apiResponseException.ErrorCode);
                    break;
                case NetworkException networkException:
                    attachAction.Invoke("payment_server_uri", networkException.RequestUri);
                    attachAction.Invoke("payment_server_status_code", (int?)networkException.StatusCode);
                    break;
            }
        }
    }
}
