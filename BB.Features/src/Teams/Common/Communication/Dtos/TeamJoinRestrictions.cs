/*
 * Join rule holding only the minimum level a player needs to join.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamJoinRestrictions {
        public int minLevelToJoin;
    }
}
