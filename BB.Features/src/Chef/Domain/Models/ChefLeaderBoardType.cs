/*
 * Three leaderboard kinds with implicit values 0, 1 and 2, assigned in declaration order.
 */
namespace BB.Features.Chef.Domain.Models
{
    internal enum ChefLeaderBoardType
    {
        Global,
        ChefClass,
        Friends
    }
}
