/*
 * Friend tip message holding only the friend's name.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefLeaderBoardFriendTipMessageDto
    {
        public string friendName;
    }
}
