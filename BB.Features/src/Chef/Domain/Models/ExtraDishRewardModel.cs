/*
 * Holds the original credits value attached to a dish's extra reward.
 */
namespace BB.Features.Chef.Domain.Models
{
    internal class ExtraDishRewardModel
    {
        public readonly int OriginalCredits;

        public ExtraDishRewardModel(int originalCredits)
        {
            OriginalCredits = originalCredits;
        }
    }
}
