/*
 * Error context that tags coupon errors with the coupon's Uuid, read from the model when
 * constructed, under the TileStore domain.
 */
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.GiftCenter.Coupons.Models;

namespace BB.Features.GiftCenter.Coupons.ErrorHandling
{
	public class CouponErrorContext : ErrorContextBase
	{
		public string CouponUuid;
		
		public CouponErrorContext(CouponModel model)
		{
			CouponUuid = model.Uuid;
		}

		public override DomainCode DomainCode => DomainCode.TileStore;
		public override string DomainMessage => "Coupon error.";
	}
}
