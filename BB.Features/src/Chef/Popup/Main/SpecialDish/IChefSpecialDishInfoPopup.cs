/*
 * Declares the special-dish info popup, whose result is a Unit. It is cancellable, showable and
 * hidable, and its dish name is set by SetDishName.
 */
using BB.Controllers;
using BB.Features.Utils.Showing.Views;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.SpecialDish
{
    internal interface IChefSpecialDishInfoPopup : IContentViewWithResult<Unit>, IDisposableOwner,
        ICancallable, IShowablePopup, IHidablePopup
    {
        void SetDishName(string dishName);
    }
}
