/*
 * Immutable page of team search results, holding the teams found and the offset reported for the
 * following page.
 */
using System.Collections.Generic;

namespace BB.Features.Teams.Common.Models
{
    public class FindTeamResult
    {
        public readonly IReadOnlyList<TeamModel> Teams;
        public readonly int NextOffset;

        public FindTeamResult(IReadOnlyList<TeamModel> teams, int nextOffset)
        {
            Teams = teams;
            NextOffset = nextOffset;
        }
    }
}
