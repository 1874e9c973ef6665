/*
 * Declares path getters for the VipXp state view and the fly item view.
 */
namespace BB.Bingo.RoomModules.VipXp.RoundSummary
{
    internal interface IVipXpStatePathResolver
    {
        string ResolveVipXpStateViewPath();

        string ResolveVipXpFlyItemViewPath();
    }
}
