using BB.Features.Utils.Showing.Views;

namespace BB.Features.Dice.Adventure.Views.Popups
{
    /// <summary>
    /// Popup shown when the adventure event is completed, with its rewards.
    /// </summary>
    internal interface IAdventureEventCompletePopupView : IShareablePopupView, IRewardComponentView, IHidablePopup
    {
    }
}
