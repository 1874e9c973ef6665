/*
 * Request center popup: raises tab clicks, switches between admin and member layouts, marks the
 * selected tab, clears table data and exposes a loading container.
 */
using BB.Assets;
using BB.Features.Teams.Common.Models;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Teams.RequestsCenter.View
{
    internal interface ITeamRequestsCenterPopup : IContentViewWithResult<TeamNavigationModel>
    {
        event Action RequestsTabClicked;
        event Action InvitationsTabClicked;

        ContainerNode LoadingContainer { get; }

        void SetAdminLayout();
        void SetMemberLayout();
        void SelectRequestsTab();
        void SelectInvitationsTab();
        void ClearTableData();
    }
}
