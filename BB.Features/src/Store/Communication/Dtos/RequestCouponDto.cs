/*
 * Wraps one coupon id for the store session start and update requests.
 */
namespace BB.Features.Store.Communication.Dtos
{
    public class RequestCouponDto
    {
        public string coupon_uuid;
    }
}
