/*
 * Page of friends for team invites, with the total friend count, the user ids of team mates and
 * the number of open team spots.
 */
using BB.Features.SocialNetwork.Friends.Communication.Models;

namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamInviteFriendsResponse : TeamsErrorResponse {
        public FriendsCenterFriendDto[] friends;
        public string[] clanMatesUserIds;
        public int friendsTotalCount;
        public int availableClanSpotsCount;
    }
}
