/*
 * A popup with a Unit result; WithAmount returns the popup type, so setup calls can be chained.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.Refund
{
    public interface IRefundPopup : IContentViewWithResult<Unit>
    {
        IRefundPopup WithAmount(long amount);
    }
}
