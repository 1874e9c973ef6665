/*
 * Verification issue whose code and root cause come from the redeem server response instead of
 * being fixed, with no exception.
 */
using System;
using System.Collections.Generic;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues.VerificationIssues
{
    internal class RedeemServerIssue : VerificationIssue
    {
        private readonly int _errorCode;
        private readonly string _errorDescription;
        private readonly string _rootCause;
        private readonly IDictionary<string, string> _storeSpecificParams;

        public RedeemServerIssue(int errorCode, string errorDescription, string rootCause, IDictionary<string, string> storeSpecificParams)
        {
            _errorCode = errorCode;
            _errorDescription = errorDescription;
            _rootCause = rootCause;
            _storeSpecificParams = storeSpecificParams;
        }

        /// <summary>
        /// Returns the server's code unchanged; CashPaymentsInstrumentation sends this value as the
        /// event's error code and in the server description.
        /// </summary>
        public override int ErrorCode => _errorCode;
        public override string RootCause => _rootCause;
        public override Exception Exception => null;
        
        /// <summary>
        /// Adds the response code, the error description and the store-specific request parameters,
        /// the last as the dictionary object itself rather than as a string.
        /// </summary>
        protected override void AttachDiagnosticInfo(Action<string, object> attachAction)
        {
            base.AttachDiagnosticInfo(attachAction);
            attachAction("payment_verify_redeem_response_code", ErrorCode);
            attachAction("payment_verify_redeem_response_error", _errorDescription);
            attachAction("payment_verify_redeem_request_context", _storeSpecificParams);
        }
    }
}
