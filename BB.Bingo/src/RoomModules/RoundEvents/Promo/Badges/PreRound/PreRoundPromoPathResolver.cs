/*
 * Builds pre-round promo asset paths by putting the given asset name as a folder under the promo
 * directory, followed by a fixed object file name.
 */
namespace BB.Bingo.RoomModules.RoundEvents.Promo.Badges.PreRound
{
    internal class PreRoundPromoPathResolver : IPreRoundPromoPathResolver
    {
        public string ResolveBadgePath(string assetName)
        {
            return $"dynamic/features/bingo_modules/promo/{assetName}/{"buy_card_badge.object"}";
        }

        public string ResolveBadgeHolderPath(string assetName)
        {
            return $"dynamic/features/bingo_modules/promo/{assetName}/{"promo_bff_pa_over#.object"}";
        }
    }
}
