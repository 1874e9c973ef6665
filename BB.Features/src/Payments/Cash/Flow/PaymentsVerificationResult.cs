/*
 * Models the outcome of a cash payment verification as a status plus an optional error, with
 * nested error classes whose static factories build the failing results. A VerificationError holds
 * a code, a root cause and up to one of three sub-errors (client flow, server flow or
 * infrastructure), each with its own diagnostic dictionary. Diagnostic contexts are built on
 * demand: the result delegates to its error, which starts from its code and reason and merges in
 * whichever sub-error is set. The only field factories change after construction is the error's
 * ExceptionToReport.
 */
using System.Collections.Generic;
using BB.Features.Payments.Flows.Modules.Cash.Core.Communication.Dtos;
using BB.Utils;
using InAppPurchases;

namespace BB.Features.Payments.Cash.Flow
{
    public partial class PaymentsVerificationResult
    {
        /// <summary>
        /// The status is kept apart from Error, so a result can carry an error together with any
        /// status the caller passes in.
        /// </summary>
        public readonly VerifyStatus VerifyStatus;
        public readonly VerificationError Error;

        /// <summary>
        /// Success depends only on the status, so a result can be successful and still have an
        /// error, for example when VerifiedWithDeveloperError is given the SUCCESS status.
        /// </summary>
        public bool IsSuccessful => VerifyStatus == VerifyStatus.SUCCESS;
        /// <summary>
        /// Among the factories here, only Succeed leaves Error null.
        /// </summary>
        public bool HasError => Error != null;

        /// <summary>
        /// The error's diagnostic context; a result without an error has an empty one.
        /// </summary>
        public Dictionary<string, object> GetDiagnosticContext()
        {
            return HasError ? Error.GetDiagnosticContext() : new Dictionary<string, object>();
        }

        /// <summary>
        /// The constructor is private, so results come from Succeed or the nested factories, which
        /// can call it because they are nested types.
        /// </summary>
        private PaymentsVerificationResult(VerifyStatus verifyStatus, VerificationError error)
        {
            VerifyStatus = verifyStatus;
            Error = error;
        }
        
        /// <summary>
        /// Creates a result with no error; the status is taken as given and is not checked to be
        /// SUCCESS.
        /// </summary>
        public static PaymentsVerificationResult Succeed(VerifyStatus verifyStatus) 
            => new PaymentsVerificationResult(verifyStatus, error: null);
        
        public class VerificationError
        {
            public readonly int ErrorCode;
            public readonly string RootCause;
            public readonly ClientPaymentFlowError ClientFlowError;
            public readonly ServerPaymentFlowError ServerFlowError;
            public readonly ClientInfrastructureError InfrastructureError;
            
            /// <summary>
            /// Left mutable so a factory can attach an exception after the error is built, as
            /// UnhandledExceptionOccured and FailedWithExpectedError do.
            /// </summary>
            public System.Exception ExceptionToReport;

            public VerificationError(
                int errorCode, 
                string rootCause, 
                ClientPaymentFlowError clientFlowError = null,
                ServerPaymentFlowError serverFlowError = null,
                ClientInfrastructureError infrastructureError = null)
            {               
                ErrorCode = errorCode;
                RootCause = rootCause;
                ClientFlowError = clientFlowError;
                ServerFlowError = serverFlowError;
                InfrastructureError = infrastructureError;
            }
            
            /// <summary>
            /// Starts with the error code and root cause, then merges the client, server and
            /// infrastructure contexts in that order. A null sub-error adds nothing, and a
            /// sub-error without a dictionary adds an empty one. For example, the 6620 timeout
            /// yields just code 6620 and its reason.
            /// </summary>
            public Dictionary<string, object> GetDiagnosticContext()
            {
                var context = new Dictionary<string, object>
                {
                    {"payment_verify_error_code", ErrorCode},
                    {"payment_verify_error_reason", RootCause}
                };

                if (ClientFlowError != null)
                {
                    context.Merge(ClientFlowError.GetDiagnosticContext());
                }
                
                if (ServerFlowError != null)
                {
                    context.Merge(ServerFlowError.GetDiagnosticContext());
                }
                
                if (InfrastructureError != null)
                {
                    context.Merge(InfrastructureError.GetDiagnosticContext());
                }
                
                return context;
            }
            
            /// <summary>
            /// Code 6721 with no sub-error, so its context holds only the code and reason; the
            /// status is always FAIL and the exception is kept for reporting.
            /// </summary>
            public static PaymentsVerificationResult UnhandledExceptionOccured(System.Exception exception)
            {
                var error = new VerificationError(
                    6721,
                    "Verification is failed due to unhandled exception.",
                    clientFlowError: null,
                    serverFlowError: null,
                    infrastructureError: null)
                {
                    ExceptionToReport = exception
                };

                return new PaymentsVerificationResult(VerifyStatus.FAIL, error);
            }
            
        }

        public class ClientInfrastructureError
        {
            /// <summary>
            /// Null unless a factory fills it; GetDiagnosticContext returns a new empty dictionary
            /// instead, so callers never receive null.
            /// </summary>
            private Dictionary<string, object> _diagnosticContext = null;

            public IReadOnlyDictionary<string, object> GetDiagnosticContext()
            {
                // The cast gives both sides of the null-coalescing operator the same read-only
                // dictionary type.
                return (IReadOnlyDictionary<string, object>) _diagnosticContext ?? new Dictionary<string, object>();
            }
            
            /// <summary>
            /// Code 6731. This infrastructure error is created without a dictionary, so the verify
            /// context carries only the code and reason.
            /// </summary>
            public static PaymentsVerificationResult FailedWithUnexpectedHttpError(VerifyStatus verifyStatus, global::ApiCommunication.Network.ApiResponse<RedeemResponse> response)
            {
                var infrastructureError = new ClientInfrastructureError();

                var error = new VerificationError(
                    6731,
                    "Verification is failed due unexpected behaviour related to http infrastructure.",
                    infrastructureError: infrastructureError);
            
                return new PaymentsVerificationResult(verifyStatus, error);
            }
            
            /// <summary>
            /// Code 6730. Records the redeem HTTP status code and the value GetResultSafe returns
            /// in the infrastructure context, and keeps the AppException as the exception to
            /// report.
            /// </summary>
            public static PaymentsVerificationResult FailedWithExpectedError(VerifyStatus verifyStatus, Core.AppException appException, global::ApiCommunication.Network.ApiResponse<RedeemResponse> response )
            {
                var infrastructureError = new ClientInfrastructureError()
                {
                    _diagnosticContext = new Dictionary<string, object>
                    {
                        {"payment_verify_redeem_status_code", response.HttpResponse.StatusCode},
                        {"payment_verify_redeem_response", response.HttpResponse.GetResultSafe()}
                    }
                };

                var error = new VerificationError(
                    6730,
                    "Verification is failed due http infrastructure error.",
                    infrastructureError: infrastructureError);
                error.ExceptionToReport = appException;

                return new PaymentsVerificationResult(verifyStatus, error);
            }
        }
        
        public class ClientPaymentFlowError
        {
            private Dictionary<string, object> _diagnosticContext = null;

            public static PaymentsVerificationResult PostponedForCurrentSession(
                VerifyStatus verifyStatus, 
                PaymentsVerificationResult reason
                )
            {
                // The reason must carry an Error, because its root cause is read below.
                // ToJsonStringValue turns the reason's whole diagnostic context into one value
                // stored under a single key.
                var reasonContext = reason.GetDiagnosticContext().ToJsonStringValue();

                var clientFlowError = new ClientPaymentFlowError()
                {
                    _diagnosticContext = new Dictionary<string, object>
                    {
                        {"payment_verify_postpone_reason_details", reasonContext},
                        {"payment_verify_postpone_reason", reason.Error.RootCause}
                    }
                };
            
                // Code 6720, with the reason's root cause quoted in the message: a reason whose
                // root cause is X gives "Verification is postponed due 'X'."
                var error = new VerificationError(
                    6720, 
                    $"Verification is postponed due '{reason.Error.RootCause}'.",
                    clientFlowError: clientFlowError);
            
                return new PaymentsVerificationResult(
                    verifyStatus,
                    error);
            }

            //  Code:  6620
            //  Error Source: Client 
            //  Error: 'Interrupted Cash Payment Timed Out'.
            //  Could happen on payments recovery activities when all attempts to recovery are failed
            public static PaymentsVerificationResult InterruptedDueExceedingRecoveryTime(VerifyStatus verifyStatus)
            {
                // An empty client error still marks the client flow as the source, though it adds
                // no keys to the context.
                var clientFlowError = new ClientPaymentFlowError();
            
                var error = new VerificationError(
                    6620, 
                    "Verification is interrupted due exceeding time period for transaction recovery.",
                    clientFlowError: clientFlowError);
            
                return new PaymentsVerificationResult(
                    verifyStatus,
                    error);
            }
            
            //  Code:     6622
            //  Error Source: Server 
            //  Error Reason: Apple AppStore subscription transaction belongs to another user.
            public static PaymentsVerificationResult InterruptedDueTransactionBelongsToAnotherUser(VerifyStatus verifyStatus)
            {
                // As with the timeout, this client error carries no dictionary, so code 6622 alone
                // identifies the case.
                var clientFlowError = new ClientPaymentFlowError();
            
                var error = new VerificationError(
                    6622, 
                    "Verification is interrupted and postponed because transaction does belongs to another user.",
                    clientFlowError: clientFlowError);
            
                return new PaymentsVerificationResult(
                    verifyStatus,
                    error);
            }
            
            public IReadOnlyDictionary<string, object> GetDiagnosticContext()
            {
                return (IReadOnlyDictionary<string, object>) _diagnosticContext ?? new Dictionary<string, object>();
            }
        }
        
        public class ServerPaymentFlowError
        {
            private Dictionary<string, object> _diagnosticContext = null;

            public IReadOnlyDictionary<string, object> GetDiagnosticContext()
            {
                return (IReadOnlyDictionary<string, object>) _diagnosticContext ?? new Dictionary<string, object>();
            }

            /// <summary>
            /// Uses the server-supplied code as the verification error code. The request values and
            /// the code with its description go into the server context.
            /// </summary>
            public static PaymentsVerificationResult FailedAsUnrecoverableError(
                VerifyStatus verifyStatus, 
                int errorCode,
                string errorDescription,
                IDictionary<string, string> requestValues)
            {
                // Each call gets a new dictionary, and the three keys added below all differ, so
                // Add never meets a duplicate here.
                var diagnosticContext = new Dictionary<string, object>();
                PopulateRedeemRequest(diagnosticContext, requestValues);
                PopulateRedeemResponse(diagnosticContext, errorDescription, errorCode);

                var serverFlowError = new ServerPaymentFlowError()
                {
                    _diagnosticContext = diagnosticContext
                };
            
                var error = new VerificationError(
                    errorCode, 
                    "Verification is failed due server error. Transaction will be closed as unrecoverable.",
                    serverFlowError: serverFlowError);
            
                return new PaymentsVerificationResult(
                    verifyStatus,
                    error);
            }
            
            /// <summary>
            /// Builds the same context as FailedAsUnrecoverableError; only the message differs,
            /// marking the transaction as postponed rather than closed.
            /// </summary>
            public static PaymentsVerificationResult FailedAndPostponedError(
                VerifyStatus verifyStatus, 
                int errorCode, 
                string errorDescription, 
                IDictionary<string, string> requestValues)
            {
                var diagnosticContext = new Dictionary<string, object>();
                PopulateRedeemRequest(diagnosticContext, requestValues);
                PopulateRedeemResponse(diagnosticContext, errorDescription, errorCode);

                var serverFlowError = new ServerPaymentFlowError()
                {
                    _diagnosticContext = diagnosticContext
                };
            
                var error = new VerificationError(
                    errorCode,
                    "Verification is failed and postponed due server error.",
                    serverFlowError: serverFlowError);
            
                return new PaymentsVerificationResult(
                    verifyStatus,
                    error);
            }
            
            /// <summary>
            /// Builds the same server context but keeps whatever status it is given, so the result
            /// can report a server code alongside a non-failing status.
            /// </summary>
            public static PaymentsVerificationResult VerifiedWithDeveloperError(
                VerifyStatus verifyStatus, 
                int errorCode,
                string errorDescription, 
                IDictionary<string, string> requestValues)
            {
                var diagnosticContext = new Dictionary<string, object>();
                PopulateRedeemRequest(diagnosticContext, requestValues);
                PopulateRedeemResponse(diagnosticContext, errorDescription, errorCode);

                var serverFlowError = new ServerPaymentFlowError()
                {
                    _diagnosticContext = diagnosticContext
                };

                var error = new VerificationError(
                    errorCode,
                    "Verification is completed with non-ordinal case.",
                    serverFlowError: serverFlowError);
            
                return new PaymentsVerificationResult(
                    verifyStatus,
                    error);
            }
            
            /// <summary>
            /// Unlike the other server factories, this one fixes the verification code at 6732,
            /// while the server's own code is still recorded as
            /// payment_verify_redeem_response_code. For example, passing 500 gives ErrorCode 6732
            /// with 500 in the context.
            /// </summary>
            public static PaymentsVerificationResult FailedWithUnexpectedServerError(
                VerifyStatus verifyStatus, 
                int errorCode,
                string errorDescription, 
                IDictionary<string, string> requestValues)
            {
                var diagnosticContext = new Dictionary<string, object>();
                PopulateRedeemRequest(diagnosticContext, requestValues);
                PopulateRedeemResponse(diagnosticContext, errorDescription, errorCode);

                var serverFlowError = new ServerPaymentFlowError()
                {
                    _diagnosticContext = diagnosticContext
                };

                var error = new VerificationError(
                    6732,
                    "Verification is failed and postponed due server error.",
                    serverFlowError: serverFlowError);
            
                return new PaymentsVerificationResult(
                    verifyStatus,
                    error);
            }

            // The forms OldPaymentVerifier calls with the redeem server's result code.
            public static PaymentsVerificationResult FailedAsUnrecoverableError(VerifyStatus verifyStatus, ResponseResultCode errorCode, string errorDescription, IDictionary<string, string> requestValues)
                => FailedAsUnrecoverableError(verifyStatus, (int) errorCode, errorDescription, requestValues);

            /// <summary>
            /// Each ResponseResultCode overload casts the enum to int and delegates to the int
            /// form, so both forms build identical results.
            /// </summary>
            public static PaymentsVerificationResult FailedAndPostponedError(VerifyStatus verifyStatus, ResponseResultCode errorCode, string errorDescription, IDictionary<string, string> requestValues)
                => FailedAndPostponedError(verifyStatus, (int) errorCode, errorDescription, requestValues);

            public static PaymentsVerificationResult VerifiedWithDeveloperError(VerifyStatus verifyStatus, ResponseResultCode errorCode, string errorDescription, IDictionary<string, string> requestValues)
                => VerifiedWithDeveloperError(verifyStatus, (int) errorCode, errorDescription, requestValues);

            public static PaymentsVerificationResult FailedWithUnexpectedServerError(VerifyStatus verifyStatus, ResponseResultCode errorCode, string errorDescription, IDictionary<string, string> requestValues)
                => FailedWithUnexpectedServerError(verifyStatus, (int) errorCode, errorDescription, requestValues);

            /// <summary>
            /// Serializes all request values into one string entry, so the whole redeem request
            /// sits under a single key.
            /// </summary>
            private static void PopulateRedeemRequest(
                Dictionary<string, object> diagnosticContext,
                IDictionary<string, string> requestValues)
            {
                var redeemRequestValues = requestValues.ToJsonStringValue();
                diagnosticContext.Add("payment_verify_redeem_request_context", redeemRequestValues);
            }

            /// <summary>
            /// Records the code and description exactly as passed, even when the verification error
            /// uses a fixed code such as 6732 instead.
            /// </summary>
            private static void PopulateRedeemResponse(
                Dictionary<string, object> diagnosticContext,
                string errorDescription,
                int errorCode)
            {
                diagnosticContext.Add("payment_verify_redeem_response_code", errorCode);
                diagnosticContext.Add("payment_verify_redeem_response_error", errorDescription);
            }
        }
    }
}
