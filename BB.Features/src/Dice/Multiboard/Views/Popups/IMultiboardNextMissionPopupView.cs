using BB.Assets;
using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Features.Dice.Multiboard.Views.Popups
{
    /// <summary>
    /// Popup announcing the next multiboard mission.
    /// </summary>
    internal interface IMultiboardNextMissionPopupView : IContentViewWithResult<Unit>, IShowablePopup, IAutoCloseView, IGoalPopupView
    {
    }
}
