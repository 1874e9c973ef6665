/*
 * Payload of a bonus.created message, identifying the bonus and its type for the feature
 * processors.
 */
using System;

namespace BB.Features.Bonuses.Dto
{
    public class BonusMessagingDto
    {
        public String bonusId;
        public BonusType bonusTypeId;
    }
}
