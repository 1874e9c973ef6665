using BB.Features.Utils.Showing.Views;

namespace BB.Features.Dice.Common.Views.Popups
{
    /// <summary>
    /// Popup shown when a mission is completed, with its rewards.
    /// </summary>
    internal interface IMissionCompletePopupView : IShareablePopupView, IRewardComponentView, IHidablePopup, IGoalPopupView
    {
    }
}
