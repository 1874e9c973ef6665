/*
 * Issue 6708 for an unexpected failure in an SDK call; it holds the exception as given and adds
 * the name of the SDK method under sdk_method after the base diagnostics.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues
{
    internal class UnexpectedSdkIssue : CashIssueBase
    {
        private readonly string _sdkMethod;
        
        public UnexpectedSdkIssue(string sdkMethod, Exception exception)
        {
            _sdkMethod = sdkMethod;
            Exception = exception;
        }

        public override int ErrorCode => 6708;
        public override string RootCause => "Unexpected sdk issue";
        public override Exception Exception { get; }
        
        protected override void AttachDiagnosticInfo(Action<string, object> attachAction)
        {
            base.AttachDiagnosticInfo(attachAction);
            attachAction("sdk_method", _sdkMethod);
        }
    }
}
