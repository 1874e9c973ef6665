/*
 * Main page tip kinds; Unknown holds 0, which is also the enum's default value.
 */
namespace BB.Features.Chef.Domain.Models
{
    public enum ChefMainPageTipType
    {
        Unknown = 0,
        MidTierGift = 1,
        TierLevelUp = 2,
        LeaderBoardFriend = 3,
        LeaderBoardClosestFriend = 4
    }
}
