/*
 * Session start request, for which StoreApi always sends exactly one coupon entry in its
 * parameters.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Store.Communication.Dtos
{
    public class StoreStartSessionRequestDto : AuthenticatedRequestBase
    {
        public StoreStartSessionRequestStoreParamsDto storeParams;
    }

    public class StoreStartSessionRequestStoreParamsDto
    {
        public RequestCouponDto[] coupons;
    }
}
