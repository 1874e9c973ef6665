/*
 * Returns the fixed scene paths of the VIP XP round summary win view and fly item, both in the
 * same feature folder; VipXpState creates those two views from them.
 */
namespace BB.Bingo.RoomModules.VipXp.RoundSummary
{
    internal class VipXpStatePathResolver : IVipXpStatePathResolver
    {
        public string ResolveVipXpStateViewPath()
        {
            return "dynamic/features/bingo_modules/feature_mods/vipxp_roundsummary_state/vipxp_win.object";
        }

        public string ResolveVipXpFlyItemViewPath()
        {
            return "dynamic/features/bingo_modules/feature_mods/vipxp_roundsummary_state/fly_item.object";
        }
    }
}
