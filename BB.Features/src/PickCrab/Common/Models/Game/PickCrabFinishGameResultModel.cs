/*
 * Carries the outcome of finishing a pick crab game: whether another game can be started, and
 * which features are out of balance, as given to the constructor.
 */
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.PickCrab.Common.Models.Game
{
    internal class PickCrabFinishGameResultModel
    {
        public readonly bool IsNewGameAvailable;
        public readonly FeatureModel[] FeaturesOutOfBalance;
        
        public PickCrabFinishGameResultModel(bool isNewGameAvailable, FeatureModel[] featuresOutOfBalance)
        {
            IsNewGameAvailable = isNewGameAvailable;
            FeaturesOutOfBalance = featuresOutOfBalance;
        }
    }
}
