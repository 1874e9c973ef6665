/*
 * Team summary from the server, with member capacity and count, join restrictions, a millisecond
 * creation timestamp and a role string. A team is full in the sense of these fields when
 * memberCount equals memberCapacity, for example 30 of 30.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamDto {
        public string clanId;
        public string name;
        public string description;
        public string avatarId;
        public string countryCode;
        public string type;
        public TeamJoinRestrictions joinRestrictions;
        public int memberCapacity;
        public int memberCount;
        public long createdTsMillis;
        public string role; 
    }
}
