using BB.Assets;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Features.Pvp.Duel.Views
{
    /// <summary>
    /// Popup telling that the duel was forfeited.
    /// </summary>
    public interface IPvpDuelForfeitPopupView : IContentViewWithResult<Unit>, IShowablePopup, IHidablePopup
    {
    }
}
