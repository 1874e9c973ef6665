/*
 * Creates an inbox coupon row from its model. The row comes in an OperationResult, and the call
 * takes a token.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Features.GiftCenter.Coupons.Models;

namespace BB.Features.GiftCenter.Coupons.Views {
    public interface IInboxCouponViewFactory {
        Task<OperationResult<IInboxCouponItemView>> CreateInboxCouponItemViewAsync(CouponModel model, CancellationToken token);
    }
}
