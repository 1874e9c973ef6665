/*
 * Preload state for a reward-view component. IsReady mirrors IsRewardViewPreloaded, which starts
 * false and is set by RewardViewComponentPreloader from its preload result.
 */
using BB.Features.FeaturedSystem.Modules.RewardView.Components;
using BB.Features.FeaturedSystem.Preloading.Models;

namespace BB.Features.FeaturedSystem.Modules.RewardView.Preloading
{
    public class PreloadRewardViewComponentModel : PreloadComponentModel
    {
        public readonly RewardViewComponent RewardViewComponent;

        public PreloadRewardViewComponentModel(RewardViewComponent component) : base(component)
        {
            RewardViewComponent = component;
        }

        public bool IsRewardViewPreloaded { get; set; }

        public override bool IsReady => IsRewardViewPreloaded;
    }
}
