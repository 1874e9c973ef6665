/*
 * Maps an asset name to its skin path: "gold" gives "gold/scene.object".
 */
namespace BB.Features.GiftCenter.Coupons
{
    public class InboxCouponPathResolver : IInboxCouponPathResolver
    {
        public string GetCouponSkinPath(string asset)
        {
            return $"{asset}/scene.object";
        }
    }
}
