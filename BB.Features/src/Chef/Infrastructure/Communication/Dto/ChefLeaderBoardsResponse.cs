/*
 * Leaderboards reply wrapped in a gateway error response. Its payload gives an int current value,
 * leaderboards keyed by int, and a threshold. Each board lists its leaders plus the current user's
 * entry. Each entry carries an avatar, a frame, social and user ids, a name, a shown rank and a
 * separate rank, and chef points.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.User.Avatar.Dtos;
using BB.Features.Zuul;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefLeaderBoardsResponse : GatewayZuulErrorResponse
    {
        public ChefLeaderBoardsDto payload;
    }
    
    internal class ChefLeaderBoardsDto
    {
        public int current;
        public Dictionary<int, ChefLeaderBoardDto> leaderboards;
        public int threshold;
    }

    internal class ChefLeaderBoardDto
    {
        public ChefLeaderBoardUserDto[] leaders;
        public ChefLeaderBoardUserDto currentUser;
    }

    internal class ChefLeaderBoardUserDto
    {
        public UserAvatarDto avatar;
        public int frameId;
        public string socialNetworkId;
        public string userId;
        public string userName;
        public int shownRank;
        public int chefPoints;
        public int rank;
    }
}
