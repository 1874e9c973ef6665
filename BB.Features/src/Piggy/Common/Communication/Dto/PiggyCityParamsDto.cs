/*
 * Per-city piggy parameters received from the server as the cityParams field of PiggyDto.
 */
namespace BB.Features.Piggy.Common.Communication.Dto
{
    public class PiggyCityParamsDto
    {
        public bool isActiveInCity;
        public bool isUnlockDuringRound;
        public float addedCredits;
        public int lossCardsCount;
        public int bffTier;
        public int cityId;
    }
}
