/*
 * Immutable holder for a bonus's gift image, sender image and message strings, filled from
 * BonusAdditionalDataDto by BonusConverter.
 */
using System;

namespace BB.Features.Bonuses.Models
{
    public class BonusDisplayModel
    {
        public readonly String GiftImage;
        public readonly String GiftSenderImage;
        public readonly String GiftMessage;

        public BonusDisplayModel(String giftImage, String giftSenderImage, String giftMessage)
        {
            GiftImage = giftImage;
            GiftSenderImage = giftSenderImage;
            GiftMessage = giftMessage;
        }
    }
}
