/*
 * Converts a leaderboards response into the domain model. The model holds the global, friends and
 * class boards, the current board type, the promotion threshold, and whether the current user has
 * reached that threshold. Boards are keyed by integer: 0 is global, 1 is class and 2 is friends,
 * and a missing key leaves that board null. Each board's leaders and its current user become user
 * models. The avatar is built from the DTO's avatar or, when that is null, from the social network
 * id.
 */
using System.Collections.Generic;

using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.User.Avatar;
using BB.Utils;

namespace BB.Features.Chef.Infrastructure.LeaderBoard
{
    internal class LeaderBoardsModelConverter : ILeaderBoardsModelConverter
    {
        public ChefLeaderBoardsModel Convert(ChefLeaderBoardsResponse response)
        {
            var leaderBoards = response.payload;

            var global = leaderBoards.leaderboards.TryGetValue(0, out var globalLeaderBoard)
                ? new GlobalChefLeaderBoardModel(
                    ConvertLeaderBoardUsers(globalLeaderBoard),
                    ConvertCurrentLeaderBoardUser(globalLeaderBoard))
                : null;

            var friends = leaderBoards.leaderboards.TryGetValue(2, out var friendsLeaderBoard)
                ? new FriendsChefLeaderBoardModel(
                    ConvertLeaderBoardUsers(friendsLeaderBoard),
                    ConvertCurrentLeaderBoardUser(friendsLeaderBoard))
                : null;

            var @class = leaderBoards.leaderboards.TryGetValue(1, out var classLeaderBoard)
                ? new ClassChefLeaderBoardModel(
                    ConvertLeaderBoardUsers(classLeaderBoard),
                    ConvertCurrentLeaderBoardUser(classLeaderBoard))
                : null;

            // The current key is cast straight to the board type. That board must be present,
            // because the indexer below reads it without a check.
            var currentType = (ChefLeaderBoardType)leaderBoards.current;
            var threshold = leaderBoards.threshold;
            // Example: with threshold 500, a current user with 500 points is promoted and one with
            // 499 is not.
            var isCurrentUserPromoted = leaderBoards.leaderboards[leaderBoards.current].currentUser.chefPoints >= threshold;
            
            return new ChefLeaderBoardsModel(global, friends, @class, currentType, threshold, isCurrentUserPromoted);
        }

        private static IReadOnlyList<ChefLeaderBoardUserModel> ConvertLeaderBoardUsers(ChefLeaderBoardDto leaderBoard)
        {
            // Keeps the server's leader order; each leader is converted on its own.
            var convertedLeaderBoards = leaderBoard.leaders
                .SelectArray(ConvertLeaderBoardUser);

            return convertedLeaderBoards;
        }

        private static ChefLeaderBoardUserModel ConvertLeaderBoardUser(ChefLeaderBoardUserDto user)
        {
            return new ChefLeaderBoardUserModel(
                user.userId,
                user.userName,
                user.rank,
                user.chefPoints,
                user.avatar == null
                    ? UserAvatarConverter.CreateSocial(user.socialNetworkId)
                    : UserAvatarConverter.ToModel(user.avatar),
                user.frameId);
        }

        private static CurrentChefLeaderBoardUserModel ConvertCurrentLeaderBoardUser(ChefLeaderBoardDto leaderBoard)
        {
            var currentUser = leaderBoard.currentUser;

            return new CurrentChefLeaderBoardUserModel(
                currentUser.userId,
                currentUser.userName,
                currentUser.rank,
                currentUser.chefPoints,
                currentUser.avatar == null
                    ? UserAvatarConverter.CreateSocial(currentUser.socialNetworkId)
                    : UserAvatarConverter.ToModel(currentUser.avatar),
                currentUser.frameId,
                currentUser.shownRank > 0
                    ? currentUser.shownRank
                    : currentUser.rank);
        }
    }
}
