using BB.Assets;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Features.Pvp.Lobby.Views
{
    /// <summary>
    /// Popup shown when the event is completed again.
    /// </summary>
    internal interface IPvpEventRecompletePopupView : IContentViewWithResult<Unit>, IShowablePopup, IHidablePopup
    {
    }
}
