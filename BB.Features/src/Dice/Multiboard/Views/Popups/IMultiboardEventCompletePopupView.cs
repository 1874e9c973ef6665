using BB.Features.Utils.Showing.Views;

namespace BB.Features.Dice.Multiboard.Views.Popups
{
    /// <summary>
    /// Popup shown when the multiboard event is completed, with its rewards.
    /// </summary>
    internal interface IMultiboardEventCompletePopupView : IShareablePopupView, IRewardComponentView, IHidablePopup
    {
    }
}
