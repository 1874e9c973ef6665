/*
 * Leaderboards request with no fields.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefLeaderBoardsRequest
    {
        
    }
}
