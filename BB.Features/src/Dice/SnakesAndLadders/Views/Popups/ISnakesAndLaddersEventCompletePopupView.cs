using BB.Assets;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Features.Dice.SnakesAndLadders.Views.Popups
{
    /// <summary>
    /// Popup shown when the snakes and ladders event is completed, with its rewards.
    /// </summary>
    internal interface ISnakesAndLaddersEventCompletePopupView : IContentViewWithResult<Unit>, IRewardComponentView, IHidablePopup
    {
    }
}
