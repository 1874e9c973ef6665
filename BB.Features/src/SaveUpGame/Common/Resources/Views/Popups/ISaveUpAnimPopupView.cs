using BB.Assets;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Features.SaveUpGame.Common.Resources.Views.Popups
{
    /// <summary>
    /// Save-up popup with show and hide animations, closed by its OK button.
    /// </summary>
    internal interface ISaveUpAnimPopupView : IContentViewWithResult<Unit>, IHidablePopup
    {
    }
}
