/*
 * Combines IContentViewWithResult<Unit> and ICancallable without adding members, so the popup
 * returns no value.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Features.Payments.Common.Ui.Views
{
    internal interface IUnableToCompletePendingPurchasePopup : IContentViewWithResult<Unit>, ICancallable
    {
    }
}
