/*
 * Milestone view on the craft progress map, set up from a round model and exposing a rewards
 * component.
 */
namespace BB.Features.Craft.MiniGame.ProgressMap.Views
{
    using BB.Assets;
    using BB.Features.Craft.Common.Models;
    using BB.Features.Views.Components;

    internal interface ICraftMilestoneView : IContentView
    {
        IRewardsComponent RewardsComponent { get; }

        void Setup(CraftMapRoundModel roundModel);
    }
}
