/*
 * Verification issue 6730 for a redeem call that failed with an HTTP API error response; the
 * exception is exposed as Exception, and its server details are attached under the Redeem label
 * through PaymentIssueUtils after the verify status.
 */
using System;
using ApiCommunication.Exceptions;
using BB.Features.Payments.Flows.Common;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues.VerificationIssues
{
    internal class RedeemExpectedIssue : VerificationIssue
    {
        private readonly ApiResponseException _apiResponseException;

        public RedeemExpectedIssue(ApiResponseException apiResponseException)
        {
            _apiResponseException = apiResponseException;
        }

        public override int ErrorCode => 6730;
        public override string RootCause => "Verification is failed due http infrastructure error.";
        public override Exception Exception => _apiResponseException;

        protected override void AttachDiagnosticInfo(Action<string, object> attachAction)
        {
            base.AttachDiagnosticInfo(attachAction);
            PaymentIssueUtils.AttachServerException("Redeem", _apiResponseException, attachAction);
        }
    }
}
