/*
 * Full gift center state returned by the server: gift counts, senders, daily gifts, features, pack
 * limits, coupons and gifted item messages. Its feature enumerator puts regular features first and
 * blitz gift features after them in a new list. Either array is skipped when null or empty.
 */
using System;
using System.Collections.Generic;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Models.Rewards;
using Newtonsoft.Json;
using BB.Features.Communication.Converters;
using BB.Utils;

namespace BB.Features.Communication.Gifts.Dto
{
	public class GiftCenterResponse : IDataEnumerator<FeatureDto>, INeedTimestamp
	{
		public int countGifts;
		public RecentSendersDto recentSenders;
		public Dictionary<RewardType, GiftDto> dailyGifts;
		public FeatureDto[] blitzGiftFeatures;
		public FeatureDto[] features;
		public PackLimitDto[] packLimits;
		public CouponDto[] coupons;
		public RefreshMessageDto refreshMessage;
		public GiftedItemMessageDto[] collectionGiftMessages;
		public GiftedItemMessageDto[] albumStickerGiftMessages;
		public GiftedItemMessageDto[] chefIngredientGiftMessages;
		[JsonConverter(typeof(JankyBoolConverter))]
		public bool is_maintenance;
		public int trsCreditsHours;
		public long iconTimer;

		public DateTime Timestamp { get; set; }

		IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate()
		{
			var result = new List<FeatureDto>();

			if (!features.IsNullOrEmpty())
			{
				result.AddRange(features);
			}

			if (!blitzGiftFeatures.IsNullOrEmpty())
			{
				result.AddRange(blitzGiftFeatures);
			}

			// A fresh list is built on each call, so callers may change it without touching the
			// response arrays.
			return result;
		}
	}
}
