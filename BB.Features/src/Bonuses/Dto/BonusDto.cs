/*
 * Bonus entry as listed by the API; activeToTs is in milliseconds, since BonusConverter divides it
 * by 1000.
 */
using System;

namespace BB.Features.Bonuses.Dto
{
    public class BonusDto
    {
        public String id;
        public BonusType bonusTypeId;
        public long activeToTs;
        public BonusAdditionalDataDto additionalData;
    }
}
