/*
 * Reports coupon activation to game instrumentation. Each call builds a new payload with one
 * entry, action = "coupons - activate", and sends it as the custom event
 * clickToActivateCouponAction. Nothing is cached or checked, so repeated calls send repeated
 * events.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;

namespace BB.Features.GiftCenter.Coupons.Analytics
{
	public class CouponAnalytics : ICouponAnalytics
	{
		private const string CouponActivatedEventName = "clickToActivateCouponAction";
		private const string ActivateActionKey = "action";
		private const string ActivateActionValue = "coupons - activate";

		private readonly IGameInstrumentationFacade _gameInstrumentationFacade;

		public CouponAnalytics(IGameInstrumentationFacade gameInstrumentationFacade)
		{
			_gameInstrumentationFacade = gameInstrumentationFacade;
		}
		
		public void SendCouponActivated()
		{
			var data = new Dictionary<string, object>
			{
				[ActivateActionKey] = ActivateActionValue
			};
			
			_gameInstrumentationFacade.SendCustomEvent(CouponActivatedEventName, data);
		}
	}
}
