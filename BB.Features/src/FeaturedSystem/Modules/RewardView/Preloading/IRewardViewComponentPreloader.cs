using BB.Features.FeaturedSystem.Preloading;

namespace BB.Features.FeaturedSystem.Modules.RewardView.Preloading
{
    /// <summary>
    /// Preloads the reward view a reward view component shows before the feature's view is bound.
    /// </summary>
    public interface IRewardViewComponentPreloader : IFeatureComponentPreloader<PreloadRewardViewComponentModel>
    {
    }
}
