using BB.Assets;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Features.Pvp.Duel.Views.Popups
{
    /// <summary>
    /// Popup telling that the opponent left the duel.
    /// </summary>
    public interface IPvpOpponentDisconnectedPopupView : IContentViewWithResult<Unit>, IShowablePopup, IHidablePopup
    {
    }
}
