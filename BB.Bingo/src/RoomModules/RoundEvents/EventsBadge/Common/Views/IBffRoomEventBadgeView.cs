using BB.Features.Badges.Views;

namespace BB.Bingo.RoomModules.RoundEvents.EventsBadge.Common.Views
{
    /// <summary>
    /// The room event badge as the Bff module shows it.
    /// </summary>
    internal interface IBffRoomEventBadgeView : IRoomEventBadgeView
    {
    }
}
