using BB.Assets;
using BB.Features.Utils.Showing.Views;

namespace BB.Features.Chef.Popup.Garden.CloseConfirmationPopup
{
    /// <summary>
    /// Asks whether to leave the garden; its result is the answer.
    /// </summary>
    internal interface IGardenCloseConfirmationPopup : IContentViewWithResult<bool>, IShowablePopup, IHidablePopup
    {
    }
}
