/*
 * Serializable payout table row: three reel values, the payout and its order.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class PayoutsDto
    {
        public int slot_id;
        public int reel1;
        public int reel2;
        public int reel3;
        public PayoutDto payout;
        public int payout_order;
    }
}
