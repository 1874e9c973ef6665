/*
 * Common root of cash issues; its only job is to fix the payment type passed to PaymentIssue to
 * Cash.
 */
using ApiCommunication.Exceptions;
using BB.Features.Payments.Flows.Common;
using BB.Features.Payments.Flows.Modules.Cash.Models.Issues.VerificationIssues;
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues
{
    internal abstract class CashIssueBase : PaymentIssue
    {
        protected CashIssueBase() : base(PaymentType.Cash)
        {
        }
    }
}
