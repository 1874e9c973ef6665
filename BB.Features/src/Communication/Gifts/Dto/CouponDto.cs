/*
 * Wire form of a coupon, plus an extension that maps it field by field into a CouponModel.
 */
using BB.Features.GiftCenter.Coupons.Models;
using BB.Features.Store.Models;
using BB.MonosyneExt;

namespace BB.Features.Communication.Gifts.Dto
{
	public class CouponDto
	{
		public string coupon_uuid;
		public string message;
		public string greetings;
		public string percent;
		public bool withUpTo;
		public long expirationTime;
		public int storeType;
		public bool isActive;
		public int secondsToDeactivation;
		public string openStoreInstrumentationId;
		public string asset;
	}

	public static class CouponDtoExtensions
	{
		public static CouponModel ToModel(this CouponDto dto)
		{
			return new CouponModel(dto.coupon_uuid,
				dto.message,
				dto.greetings,
				dto.percent,
				dto.withUpTo,
				dto.expirationTime.ToServerAdjustedDateTime(ServerTime.Now),
				(StoreTab)dto.storeType,
				dto.isActive,
				dto.secondsToDeactivation,
				dto.openStoreInstrumentationId,
				dto.asset);
		}
	}
}
