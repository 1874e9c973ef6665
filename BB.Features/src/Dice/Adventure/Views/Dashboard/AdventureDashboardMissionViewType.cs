/*
 * Marks a dashboard mission's position; values start at 1, so 0 matches no member.
 */
namespace BB.Features.Dice.Adventure.Views.Dashboard
{
    public enum AdventureDashboardMissionViewType
    {
        Start = 1,
        Middle = 2,
        End = 3
    }
}
