/*
 * Maps one BonusDto to one BonusModel.
 */
using BB.Features.Bonuses.Dto;

namespace BB.Features.Bonuses.Models
{
    public interface IBonusConverter
    {
        BonusModel Convert(BonusDto bonusDto);
    }
}
