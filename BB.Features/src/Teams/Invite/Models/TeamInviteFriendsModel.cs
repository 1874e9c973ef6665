/*
 * Plain data for the invite friends screen: the friends to list, the ids of current team members,
 * how many spots are free, and a TotalCount that, unlike the other fields, stays settable after
 * construction.
 */
using System.Collections.Generic;
using BB.Features.SocialNetwork.Friends.Models;

namespace BB.Features.Teams.Invite.Models
{
    public class TeamInviteFriendsModel
    {
        public readonly FriendsCenterUserModel[] Friends;
        public readonly IReadOnlyList<string> TeamMembersIds;
        public readonly int AvailableSpotCount;

        public int TotalCount { get; set; }

        public TeamInviteFriendsModel(FriendsCenterUserModel[] friends, 
            IReadOnlyList<string> teamMembersIds, 
            int totalCount,
            int availableSpotCount)
        {
            Friends = friends;
            TeamMembersIds = teamMembersIds;
            AvailableSpotCount = availableSpotCount;
            TotalCount = totalCount;
        }
    }
}
