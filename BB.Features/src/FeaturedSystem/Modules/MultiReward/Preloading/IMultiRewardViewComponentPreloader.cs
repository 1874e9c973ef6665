using BB.Features.FeaturedSystem.Preloading;

namespace BB.Features.FeaturedSystem.Modules.MultiReward.Preloading
{
    /// <summary>
    /// Preloads the reward views a multi reward component shows before the feature's view is bound.
    /// </summary>
    public interface IMultiRewardViewComponentPreloader : IFeatureComponentPreloader<PreloadMultiRewardViewComponentModel>
    {
    }
}
