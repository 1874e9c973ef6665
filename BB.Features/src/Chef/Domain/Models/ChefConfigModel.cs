/*
 * Holds chef feature settings: the banner interval, a cap on bingo mode, and gift texts.
 */
namespace BB.Features.Chef.Domain.Models
{
	internal class ChefConfigModel
	{
		private const int DefaultMaxBingoMode = 4;

		public readonly int BannerIntervalMs;
		public readonly int MaxBingoMode;

		public readonly string GiftTitle;
		public readonly string GiftMessageFormat;

		public ChefConfigModel(int bannerIntervalMs, int maxBingoMode, string giftTitle, string giftMessageFormat)
		{
			BannerIntervalMs = bannerIntervalMs;
			GiftTitle = giftTitle;
			GiftMessageFormat = giftMessageFormat;
			// A zero or negative maxBingoMode falls back to 4, so MaxBingoMode is always positive.
			MaxBingoMode = maxBingoMode > 0 ? maxBingoMode : DefaultMaxBingoMode;
		}
	}
}
