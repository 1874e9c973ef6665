/*
 * Popup that yields a unit result. WithReward returns a popup of the same interface, so setup
 * calls can be chained.
 */
using BB.Assets;
using BB.Features.Models.Rewards;
using Monosyne;

namespace BB.Features.WheelOfOffers.Views
{
    public interface IWheelPurchaseConfirmationPopup : IContentViewWithResult<Unit>
    {
        IWheelPurchaseConfirmationPopup WithReward(RewardModel reward);
    }
}
