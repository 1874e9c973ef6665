/*
 * Turns a coupon asset name into its skin path.
 */
namespace BB.Features.GiftCenter.Coupons {
    public interface IInboxCouponPathResolver {
        string GetCouponSkinPath(string asset);
    }
}
