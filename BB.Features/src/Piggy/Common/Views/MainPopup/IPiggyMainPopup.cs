/*
 * Main piggy popup with info-page control and a Unit result; it raises Shown and InfoButtonClicked
 * and attaches or removes a break button view.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;
using System;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    public interface IPiggyMainPopup : IPiggyMainPopupPagesControl, IPiggyDataContentView, IContentViewWithResult<Unit>, ICancallable
    {
        event Action Shown;
        event Action InfoButtonClicked;

        void SetBreakButton(IPiggyBreakButtonView button);
        void RemoveBreakButton(IPiggyBreakButtonView button);
    }
}
