/*
 * Pairs a slot id and a slot symbol id with a PayoutDto.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class BonusReelsDto
    {
        public int slot_id;
        public int slot_symbol_id;
        public PayoutDto payout;
    }
}
