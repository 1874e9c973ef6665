/*
 * Authenticated store update request whose parameters carry the store session id and the coupon
 * ids to check.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Store.Communication.Dtos
{
    public class StoreCheckUpdateRequestDto : AuthenticatedRequestBase
    {
        public StoreCheckUpdateRequestStoreParamsDto storeParams;
    }

    public class StoreCheckUpdateRequestStoreParamsDto
    {
        public string sessionUUID;
        
        public RequestCouponDto[] coupons;
    }
}
