/*
 * Mutable record of a team id, an admin flag and a list of requested team ids.
 */
using System.Collections.Generic;
using BB.Utils;

namespace BB.Features.Teams.Common.Models
{
    public class MyTeamInfo
    {
        public string TeamId;
        /// <summary>
        /// HasTeam looks only at TeamId through the IsNullOrEmpty helper, not at the admin flag or
        /// the requests.
        /// </summary>
        public bool HasTeam => !TeamId.IsNullOrEmpty();
        public bool IsAdmin;

        public List<string> RequestedTeamsIds;
    }
}
