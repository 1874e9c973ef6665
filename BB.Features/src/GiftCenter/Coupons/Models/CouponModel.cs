/*
 * Immutable coupon data whose two derived flags are computed afresh on every read.
 */
using System;
using BB.Features.Store.Models;
using Core;

namespace BB.Features.GiftCenter.Coupons.Models
{
	public class CouponModel
	{
		public readonly string Uuid;
		public readonly string Message;
		public readonly string Greetings;
		public readonly string Percent;
		public readonly bool WithUpTo;
		public readonly DateTime ExpiredTime;
		public readonly StoreTab StoreTab;
		public readonly bool IsActive;
		public readonly int SecondsToDeactivation;
		public readonly string OpenStoreInstrumentationId;
		public readonly string Asset;

		public CouponModel(string uuid,
		                   string message,
		                   string greetings,
		                   string percent,
		                   bool withUpTo,
		                   DateTime expiredTime,
		                   StoreTab storeTab,
		                   bool isActive,
		                   int secondsToDeactivation,
		                   string openStoreInstrumentationId,
		                   string asset)
		{
			Uuid = uuid;
			Message = message;
			Greetings = greetings;
			Percent = percent;
			WithUpTo = withUpTo;
			ExpiredTime = expiredTime;
			StoreTab = storeTab;
			IsActive = isActive;
			SecondsToDeactivation = secondsToDeactivation;
			OpenStoreInstrumentationId = openStoreInstrumentationId;
			Asset = asset;
		}

		/// <summary>
		/// Checked against Time.Now on every read, so the value changes as time passes; a coupon
		/// counts as expired at the exact ExpiredTime instant.
		/// </summary>
		public bool IsExpired => Time.Now >= ExpiredTime;

		/// <summary>
		/// Needs both the flag and a non-zero countdown. IsActive true with SecondsToDeactivation 0
		/// gives false, and any non-zero value, negative included, gives true.
		/// </summary>
		public bool IsActivated => IsActive && SecondsToDeactivation != 0;
	}
}
