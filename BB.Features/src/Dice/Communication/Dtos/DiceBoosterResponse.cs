/*
 * Holds the feature DTO array returned for a dice booster request.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Dice.Communication.Dtos
{
    public class DiceBoosterResponse
    {
        public FeatureDto[] features;
    }
}
