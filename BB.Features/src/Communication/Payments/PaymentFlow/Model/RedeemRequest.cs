/*
 * Redeem request body; transaction_id is nullable so the redeem call that has no transaction can
 * leave it unset.
 */
using System.Collections.Generic;
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Payments.PaymentFlow.Model
{
    public class RedeemRequest : AuthenticatedRequestBase
    {
        public ulong? transaction_id;
        public string platform;
        public Dictionary<string, string> payload;
    }
}
