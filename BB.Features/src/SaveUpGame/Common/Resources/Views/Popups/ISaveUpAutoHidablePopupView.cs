using BB.Assets;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Features.SaveUpGame.Common.Resources.Views.Popups
{
    /// <summary>
    /// Save-up popup that closes itself when its animation asks to hide.
    /// </summary>
    internal interface ISaveUpAutoHidablePopupView : IContentViewWithResult<Unit>, IHidablePopup
    {
    }
}
