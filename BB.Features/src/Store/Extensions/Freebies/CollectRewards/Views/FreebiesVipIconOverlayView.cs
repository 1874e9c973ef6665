/*
 * Exposes two marker containers from a VIP overlay layout, found by id at construction.
 * FreebiesCollectRewardAnimationPopup converts their positions to world coordinates to get the
 * start and end points of the VIP icon's flight.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Extensions.Freebies.CollectRewards.Views
{
    internal class FreebiesVipIconOverlayView : UiControl, IFreebiesVipIconOverlayView
    {
        public FreebiesVipIconOverlayView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            StartPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("vip_ph_start");
            FinishPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("vip_ph_end");
        }

        public ContainerNode StartPlaceholder { get; }
        public ContainerNode FinishPlaceholder { get; }
    }
}
