/*
 * Pairs a suitability test with processing for a BonusMessagingDto.
 */
using BB.Features.Bonuses.Dto;

namespace BB.Features.Bonuses.Processing
{
    public interface IFeatureBonusProcessor
    {
        bool IsSuitable(BonusMessagingDto bonus);
        void Process(BonusMessagingDto bonus);
    }
}
