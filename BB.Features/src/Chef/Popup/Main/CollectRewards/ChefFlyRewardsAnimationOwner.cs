/*
 * Five-value enum naming which screen owns a chef fly-rewards animation, from the dish area to the
 * trade offer popup.
 */
using BB.Controllers;

namespace BB.Features.Chef.Popup.Main.CollectRewards
{
    public enum ChefFlyRewardsAnimationOwner
    {
        DishArea,
        RestaurantCompletedPopup,
        CategoryCompletedOverlay,
        TiersMapPopup,
        TradeOfferPopup,
    }
}
