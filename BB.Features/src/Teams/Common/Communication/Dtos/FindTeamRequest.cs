/*
 * Team search by phrase, starting at the given result offset.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    internal class FindTeamRequest {
        public string searchPhrase;
        public int offset;
    }
}
