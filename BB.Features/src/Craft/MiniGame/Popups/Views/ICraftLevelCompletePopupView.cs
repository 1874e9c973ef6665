using BB.Assets;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Features.Craft.MiniGame.Popups.Views
{
    /// <summary>
    /// Popup shown when a Craft level is completed.
    /// </summary>
    internal interface ICraftLevelCompletePopupView : IContentViewWithResult<Unit>, IHidablePopup
    {
    }
}
