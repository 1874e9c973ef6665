/*
 * Describes where a credit shortage happened and is built only through one factory per source.
 * Identifiers that a source does not supply stay 0. For example, LegacyCardPurchase(5) gives
 * CityId 5 with ModeIndex and BundleIndex both 0. OutOfCreditsApi sends ModeIndex as tier_id and
 * BundleIndex as bundle_id.
 */
namespace BB.Features.Credits.OutOfCredits
{
    public class OutOfCreditsParams
    {
        public readonly OutOfCreditsSource Source;
        public readonly int CityId;
        public readonly int ModeIndex;
        public readonly int BundleIndex;

        public static OutOfCreditsParams BffCardPurchase(int cityId, int modeIndex, int bundleIndex) =>
            new OutOfCreditsParams(OutOfCreditsSource.BffCardsPurchase, cityId, modeIndex, bundleIndex);

        public static OutOfCreditsParams LegacyCardPurchase(int cityId) =>
            new OutOfCreditsParams(OutOfCreditsSource.LegacyCardsPurchase, cityId);

        public static OutOfCreditsParams DauberPurchase() =>
            new OutOfCreditsParams(OutOfCreditsSource.DauberPurchase);

        public static OutOfCreditsParams EmoticonsPurchase() =>
            new OutOfCreditsParams(OutOfCreditsSource.EmoticonsPurchase);

        private OutOfCreditsParams(OutOfCreditsSource source, int cityId = 0, int modeIndex = 0, int bundleIndex = 0)
        {
            Source = source;
            CityId = cityId;
            ModeIndex = modeIndex;
            BundleIndex = bundleIndex;
        }
    }
}
