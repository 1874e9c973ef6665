/*
 * Serializable payout entry that a PayoutsDto line references.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class PayoutDto
    {
        public string type;
        public int credits;
        public int coins;
        public int amount;
        public int powerup_type_id;
        public int type_amount;
    }
}
