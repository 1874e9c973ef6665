/*
 * Team info popup: SetupView and SetupFriends fill it, and events report leave, join, ask-to-join,
 * edit, cancel and member clicks. BlockEvents returns a disposable handle.
 */
using BB.Assets;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.CommonModules.MemberTooltip.Models;
using BB.Features.Views.Components;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Features.Teams.TeamInfo.Views
{
    internal interface ITeamInfoView : IContentViewWithResult<TeamNavigationModel>
    {
        event Action OnLeaveClicked;
        event Action OnJoinClicked;
        event Action OnAskToJoinClicked;
        event Action OnEditClicked;
        event Action OnCancelClicked;
        event Action<ITeamMemberTemplateView, TeamMemberModel> OnMemberClicked;

        Vector2D TooltipPosition { get; }
        ContainerNode ContentPlaceholder { get; }

        void SetupView(TeamInfoModel info);
        void SetupFriends(TeamMemberModel[] users);
        Task ScrollToAsync(IScrollableListComponentElement template, System.Threading.CancellationToken token);
        /// <summary>
        /// Shares its parameter type with ScrollToAsync, so a row can be scrolled into view and
        /// then located for its tooltip.
        /// </summary>
        TeamMemberTooltipTemplatePosition GetTemplatePosition(IScrollableListComponentElement template);
        IDisposable BlockEvents();
    }
}
