/*
 * Maps a bonus DTO to a BonusModel, copying the id, type and display strings and turning the
 * expiry timestamp into a DateTime.
 */
using BB.Features.Bonuses.Dto;
using BB.MonosyneExt;

namespace BB.Features.Bonuses.Models
{
    public class BonusConverter : IBonusConverter
    {
        private const int MillisecondsInSecond = 1000;

        public BonusModel Convert(BonusDto bonusDto)
        {
            var bonusDisplayModel = new BonusDisplayModel(
                bonusDto.additionalData.giftImage,
                bonusDto.additionalData.giftSenderImage,
                bonusDto.additionalData.giftMessage);

            // Integer division drops the milliseconds, e.g. 5999 ms becomes 5 s before ToDateTime.
            return new BonusModel(
                bonusDto.id,
                bonusDto.bonusTypeId,
                bonusDisplayModel,
                (bonusDto.activeToTs / MillisecondsInSecond).ToDateTime());
        }
    }
}
