using BB.Assets;
using BB.Features.Utils.Showing.Views;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.PickCrab.Game.Resources.Popups
{
    /// <summary>
    /// Shareable popup telling that the balloons are activated; it animates its show and hide.
    /// </summary>
    internal interface IPickCrabBalloonsActivatedPopupView
        : IShareablePopupView, IContentViewWithResult<Unit>, IContentView,
        IDisposableOwner, ICancallable, IShowablePopup, IHidablePopup
    {
    }
}
