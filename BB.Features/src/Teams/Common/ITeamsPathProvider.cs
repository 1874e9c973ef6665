/*
 * Returns paths for the member tooltip and the remove member popup.
 */
namespace BB.Features.Teams.Common
{
    public interface ITeamsPathProvider
    {
        string GetTeamMemberTooltipPath();

        string GetRemoveMemberPopupPath();
    }
}
