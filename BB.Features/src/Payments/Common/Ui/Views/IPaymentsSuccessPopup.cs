/*
 * A cancellable popup whose result type is Unit, showing a purchase cost string.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Features.Payments.Common.Ui.Views
{
    public interface IPaymentsSuccessPopup : IContentViewWithResult<Unit>, ICancallable
    {
        void SetCost(string value);
    }
}
