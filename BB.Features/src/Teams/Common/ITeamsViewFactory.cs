/*
 * Creates the teams popups, tooltips and find list templates. Most methods take no arguments and
 * return a view directly. Only the remove member popup and the team sounds view are created
 * asynchronously: they take a cancellation token and come wrapped in an operation result. The
 * remove member popup also takes a user name.
 */
using System.Threading.Tasks;
using BB.Features.Teams.CommonModules.JoinToPrivateTeamApproved;
using BB.Features.Teams.CommonModules.MemberTooltip.Views;
using BB.Features.Teams.CommonModules.Switch.Views;
using BB.Features.Teams.Common.Views;
using BB.Features.Teams.Find.Views;
using Core;

namespace BB.Features.Teams.Common
{
    internal interface ITeamsViewFactory
    {
        ITeamJoinLevelTooltip CreateJoinLevelTooltip();

        ITeamIsFullTooltip CreateTeamIsFullTooltip();

        IAdminTeamIsFullTooltip CreateAdminTeamIsFullTooltip();
        
        IFindTeamPopup CreateFindTeamPopup();

        IFindTeamTemplate CreateFindTeamTemplate();

        ISwitchTeamPopup CreateSwitchTeamPopup();

        ITeamsMemberTooltip CreateTeamsMemberTooltip();
        
        IJoinToPrivateTeamApprovedPopup CreateJoinToPrivateTeamApprovedPopup();

        Task<OperationResult<ITeamRemoveMemberPopup>> CreateRemoveMemberPopupAsync(string userName, System.Threading.CancellationToken token);

        Task<OperationResult<ITeamSoundsView>> CreateTeamSoundsViewAsync(System.Threading.CancellationToken token);
        
        IFindTeamLoadMoreTemplate CreateLoadMoreTemplate();
    }
}
