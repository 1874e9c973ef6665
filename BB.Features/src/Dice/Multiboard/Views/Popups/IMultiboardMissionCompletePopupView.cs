using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Utils.Showing.Views;

namespace BB.Features.Dice.Multiboard.Views.Popups
{
    /// <summary>
    /// Popup shown when a multiboard mission is completed, with its rewards.
    /// </summary>
    internal interface IMultiboardMissionCompletePopupView : IShareablePopupView, IRewardComponentView, IHidablePopup, IGoalPopupView
    {
    }
}
