/*
 * Closest-friend tip: the inherited friend name plus that friend's chef points.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefLeaderBoardClosestFriendTipMessageDto : ChefLeaderBoardFriendTipMessageDto
    {
        public int chefPoints;
    }
}
