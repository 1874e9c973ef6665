/*
 * Carries a bonus's display strings (gift image, sender image and message), which BonusConverter
 * copies into BonusDisplayModel.
 */
using System;

namespace BB.Features.Bonuses.Dto
{
    public class BonusAdditionalDataDto
    {
        public String giftImage;
        public String giftSenderImage;
        public String giftMessage;
    }
}
