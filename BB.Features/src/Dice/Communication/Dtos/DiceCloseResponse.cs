/*
 * Holds the feature DTO array returned for a dice close request.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Dice.Communication.Dtos
{
    public class DiceCloseResponse
    {
        public FeatureDto[] features;
    }
}
