/*
 * Popup with a Unit result that can be shown and hidden. It exposes its progress map, rewards and
 * scroll area components for the caller to drive.
 */
namespace BB.Features.Craft.MiniGame.ProgressMap.Views
{
    using BB.Assets;
    using BB.Features.Craft.MiniGame.ProgressMap.Views.Components;
    using BB.Features.Utils.Showing.Views;
    using BB.Features.Views.Components;
    using Monosyne;

    internal interface ICraftProgressMapPopupView : IContentViewWithResult<Unit>, IShowablePopup, IHidablePopup
    {
        ICraftProgressMapComponent ProgressMapComponent { get; }
        IRewardsComponent RewardsComponent { get; }
        IScrollAreaComponent ScrollAreaComponent { get; }
    }
}
