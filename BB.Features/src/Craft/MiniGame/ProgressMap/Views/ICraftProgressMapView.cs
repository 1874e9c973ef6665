/*
 * Progress map view set up with a milestone view and its round model.
 */
namespace BB.Features.Craft.MiniGame.ProgressMap.Views
{
    using BB.Assets;
    using BB.Features.Craft.Common.Models;

    internal interface ICraftProgressMapView : IContentView
    {
        void Setup(ICraftMilestoneView milestoneView, CraftMapRoundModel mapRoundModel);
    }
}
