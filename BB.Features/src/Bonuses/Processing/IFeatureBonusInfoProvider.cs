/*
 * Reports which BonusType values a feature supports.
 */
using BB.Features.Bonuses.Dto;

namespace BB.Features.Bonuses.Processing
{
    public interface IFeatureBonusInfoProvider
    {
        BonusType[] GetSupportedTypes();
    }
}
