/*
 * Turns the exception held by a Result into a PaymentIssue by dispatching on its type to one of
 * three caller-supplied factories.
 */
using ApiCommunication.Exceptions;
using BB.Features.Payments.Models;
using Core;
using System;

namespace BB.Features.Payments.Flows.Common
{
    internal static class ResultExtensions
    {
        public static PaymentIssue MapIssue<T>(
            this Result<T> result,
            Func<NetworkException, PaymentIssue> communicationIssueFactory,
            Func<ApiResponseException, PaymentIssue> expectedServerIssueFactory,
            Func<Exception, PaymentIssue> unexpectedServerIssueFactory)
        {
            switch (result.Exception)
            {
                case NetworkException networkException:
                    return communicationIssueFactory(networkException);
                case ApiResponseException apiResponseException:
                    return expectedServerIssueFactory(apiResponseException);
                // Anything that is neither a network nor an API response exception lands here,
                // including a null Exception from a completed result, so this is only meaningful
                // when IsFaulted is true.
                default:
                    return unexpectedServerIssueFactory(result.Exception);
            }
        }
    }
}
