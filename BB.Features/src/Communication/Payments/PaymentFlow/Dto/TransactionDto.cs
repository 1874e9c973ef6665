/*
 * Payment transaction as received: a numeric id, a free-form context, the granted rewards, and a
 * state object that names its status.
 */
using System.Collections.Generic;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Payments.PaymentFlow.Dto
{
    public class TransactionDto
    {
        public ulong id;
        public Dictionary<string, object> context;
        public RewardDto[] rewards;
        public TransactionStateDto state;
    }
}
