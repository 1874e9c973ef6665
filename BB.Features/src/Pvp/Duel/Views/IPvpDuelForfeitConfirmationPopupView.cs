using BB.Assets;
using BB.Features.Utils.Showing.Views;

namespace BB.Features.Pvp.Duel.Views
{
    /// <summary>
    /// Asks the player to confirm leaving the duel.
    /// </summary>
    public interface IPvpDuelForfeitConfirmationPopupView : IContentViewWithResult<PvpForfeitPopupConfirmationResult>, IShowablePopup, IHidablePopup
    {
    }
}
