/*
 * Take-or-leave discount activation popup set up with a percentage. It is also an IHidablePopup.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils.Showing.Views;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Market.Common.Resources.Views.Popups
{
    internal interface IMarketTakeOrLeaveDiscountActivationPopupView : IContentViewWithResult<Unit>, ICancallable, IHidablePopup
    {
        void Setup(int percentage);
    }
}
