/*
 * Sends the analytics event for an activated coupon.
 */
namespace BB.Features.GiftCenter.Coupons.Analytics {
    public interface ICouponAnalytics {
        void SendCouponActivated();
    }
}
