/*
 * A mutable bag grouping the user's team info, member list and viewed team.
 */
namespace BB.Features.Teams.Common.Models
{
    public class ViewTeamModel
    {
        public MyTeamInfo MyTeam;
        public TeamMemberModel[] Members;
        public TeamModel ViewedTeam;
    }
}
