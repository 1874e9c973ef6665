/*
 * Converts an array of coupon DTOs into an array of coupon models.
 */
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Coupons.Models;

namespace BB.Features.GiftCenter.Coupons {
    public interface IInboxCouponModelConverter {
        CouponModel[] Convert(CouponDto[] coupons);
    }
}
