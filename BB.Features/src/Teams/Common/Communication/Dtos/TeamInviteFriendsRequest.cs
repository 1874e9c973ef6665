/*
 * Requests a page of friends by offset and size, together with a name string.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamInviteFriendsRequest {
        public int offset;
        public int size;
        public string name;
    }
}
