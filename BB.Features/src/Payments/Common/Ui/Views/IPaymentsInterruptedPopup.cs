/*
 * A cancellable popup whose result type is Unit, so finishing it carries no value; its header and
 * body are set separately.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Features.Payments.Common.Ui.Views
{
    internal interface IPaymentsInterruptedPopup : IContentViewWithResult<Unit>, ICancallable
    {
        void SetHeader(string header);
        void SetBody(string body);
    }
}
