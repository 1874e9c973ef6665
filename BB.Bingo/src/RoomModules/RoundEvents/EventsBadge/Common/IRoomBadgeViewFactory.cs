using BB.Features.Badges.Common;

namespace BB.Bingo.RoomModules.RoundEvents.EventsBadge.Common
{
    /// <summary>
    /// The room's badge view factory: the base badges, or their Bff variants while the Bff module
    /// is active.
    /// </summary>
    internal interface IRoomBadgeViewFactory : IBadgeViewFactory
    {
    }
}
