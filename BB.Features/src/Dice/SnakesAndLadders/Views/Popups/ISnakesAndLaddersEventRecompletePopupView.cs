using BB.Features.Utils.Showing.Views;

namespace BB.Features.Dice.SnakesAndLadders.Views.Popups
{
    /// <summary>
    /// Popup shown when the snakes and ladders event is completed again.
    /// </summary>
    internal interface ISnakesAndLaddersEventRecompletePopupView : IShareablePopupView, IHidablePopup
    {
    }
}
