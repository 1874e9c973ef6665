/*
 * Reply to an initiate call, carrying the new transaction's id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Payments.PaymentFlow.Model
{
    public class InitiateResponse
    {
        public ulong transaction_id;
    }
}
