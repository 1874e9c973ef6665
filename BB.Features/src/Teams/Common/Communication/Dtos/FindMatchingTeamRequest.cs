/*
 * Paged request for matching teams, carrying a result offset and a search id.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    internal class FindMatchingTeamRequest {
        public int offset;
        public string searchUuid;
    }
}
