using System.Diagnostics.CodeAnalysis;
using BB.Features.Market.Common.Models.Promotions;

namespace BB.Features.Models.Rewards
{
	/// <summary>
	/// Immutable market promotion options built from the server data.
	/// </summary>
	public class MarketPromotionOptionsModel
	{
		public readonly string ThemeName;
		public readonly MarketPromotionType Type;
		public readonly int Duration;
		public readonly int Percentage;
		public readonly int? Points;

		[SuppressMessage("ReSharper", "UnusedParameter.Local")]
		public MarketPromotionOptionsModel(string themeName, string type, int duration, int percentage, int? points)
		{
			ThemeName = themeName;
			
			// Converting string type send by server to enum with expectation: 'takeOrLeavePriceDiscount' is an AIO bundle, everything else - regular bundle
			Type = type == "takeOrLeavePriceDiscount" ? MarketPromotionType.AIOBundle : MarketPromotionType.Bundle;
			
			Duration = duration;
			Percentage = percentage;
			Points = points;
		}
	}
}
