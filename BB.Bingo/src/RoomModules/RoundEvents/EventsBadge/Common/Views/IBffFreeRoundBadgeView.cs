using BB.Features.Badges.Views;

namespace BB.Bingo.RoomModules.RoundEvents.EventsBadge.Common.Views
{
    /// <summary>
    /// The free-round badge as the Bff module shows it.
    /// </summary>
    internal interface IBffFreeRoundBadgeView : IFreeRoundBadgeView
    {
    }
}
