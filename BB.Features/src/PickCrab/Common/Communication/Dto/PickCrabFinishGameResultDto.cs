/*
 * Finish-game result: whether a new game is available, plus out-of-balance features.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.PickCrab.Common.Communication.Dto
{
    internal class PickCrabFinishGameResultDto
    {
        public bool isNewGameAvailable;
        public FeatureDto[] featuresOutOfBalance;
    }
}
