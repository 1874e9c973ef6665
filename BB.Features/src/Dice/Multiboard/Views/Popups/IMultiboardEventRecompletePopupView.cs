using BB.Assets;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Features.Dice.Multiboard.Views.Popups
{
    /// <summary>
    /// Popup shown when the multiboard event is completed again.
    /// </summary>
    internal interface IMultiboardEventRecompletePopupView : IContentViewWithResult<Unit>, IHidablePopup
    {
    }
}
