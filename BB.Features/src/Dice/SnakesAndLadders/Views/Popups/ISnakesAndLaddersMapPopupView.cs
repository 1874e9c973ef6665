using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Utils.Showing.Views;

namespace BB.Features.Dice.SnakesAndLadders.Views.Popups
{
    /// <summary>
    /// The snakes and ladders map with the missions' rewards.
    /// </summary>
    internal interface ISnakesAndLaddersMapPopupView : IDiceMapPopupView, IShowablePopup, IHidablePopup
    {
    }
}
