using BB.Assets;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Features.Dice.Adventure.Views.Popups
{
    /// <summary>
    /// Popup shown when the adventure event is completed again.
    /// </summary>
    internal interface IAdventureEventRecompletePopupView : IContentViewWithResult<Unit>, IHidablePopup
    {
    }
}
