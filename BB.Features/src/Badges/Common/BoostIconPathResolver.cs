/*
 * Gives a fixed asset path for each boost icon and reports, for the Meta checkpoint, the single
 * dynamic bundle that holds some of them. Six of the paths start with that bundle's id, while the
 * double XP, daub alert, elite and card discount icons come from builtin paths.
 */
using System.Collections.Generic;
using BB.Features.Resources.Dynamic;
using PackageAttributes;
using Packages;

namespace BB.Features.Badges.Common
{
    /// <summary>
    /// The module registers this one class under both interfaces, so the icon paths and the bundle
    /// list come from the same object.
    /// </summary>
    public class BoostIconPathResolver : IBoostIconPathResolver, ICheckpointAssetsPathProvider
    {
        public Checkpoints Checkpoint => Checkpoints.Meta;
        public IEnumerable<string> GetBundleIds()
        {
            yield return "dynamic/features/bingo_modules/boosts/general";
        }
        public string ResolveDoubleXpIconPath() 
            => "builtin/features/badges/boost/icon_double_xp.object";

        public string ResolveDaubAlertIconPath()
            => "builtin/features/badges/boost/icon_daub_alert.object";

        public string ResolveEliteIconPath() 
            => "builtin/features/badges/boost/elite.object";

        public string ResolveHammerMoreSuperSymbolsIconPath()
            => "dynamic/features/bingo_modules/boosts/general/icon_flame.object";

        public string ResolveThanksgivingBoostIconPath()
            => "dynamic/features/bingo_modules/boosts/general/icon_thanksgiving.object";

        public string ResolveWomenSoccerBoostIconPath()
            => "dynamic/features/bingo_modules/boosts/general/icon_women_soccer.object";

        public string ResolveBeeBoostIconPath()
            => "dynamic/features/bingo_modules/boosts/general/icon_bee.object";

        public string ResolveDoubleDiceBoostIconPath()
            => "dynamic/features/bingo_modules/boosts/general/icon_double_dice.object";

        public string ResolveCardDiscountBoostIconPath()
            => "builtin/features/badges/boost/icon_card_discount.object";

        public string ResolveBalloonsBoostIconPath()
            => "dynamic/features/bingo_modules/boosts/general/icon_balloon.object";
    }
}
