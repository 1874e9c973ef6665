/*
 * Authenticated request body that reports a named event, with an optional description, for one
 * transaction id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Payments.PaymentFlow.Model
{
    public class EventRequest : AuthenticatedRequestBase
    {
        public ulong transaction_id;
        public string name;
        public string description;
    }
}
