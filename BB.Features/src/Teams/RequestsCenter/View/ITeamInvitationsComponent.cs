/*
 * Invitation list in the request center: SetData fills it, RemoveInvitation drops one row, and
 * ScrollToAsync brings a row into view. Its events carry the clicked row view together with its
 * model. DisableScroll and BlockEvents hand back IDisposable handles for the caller to dispose.
 */
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.RequestsCenter.Models;
using BB.Features.Views.Components;
using Monosyne.Scene.V3;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Teams.RequestsCenter.View
{
    internal interface ITeamInvitationsComponent : IDisposable
    {
        event Action<ITeamInvitationTemplateView, TeamActionType, TeamInvitationTemplateModel> InvitationClicked;
        event Action<ITeamInvitationTemplateView, TeamInvitationTemplateModel> RemoveClicked;

        ContainerNode LoadingContainer { get; }

        void SetData(TeamInvitationsTableModel dataModel);
        void RemoveInvitation(TeamInvitationTemplateModel invitation);
        Task ScrollToAsync(IScrollableListComponentElement template, CancellationToken token);
        IDisposable DisableScroll();
        IDisposable BlockEvents();
    }
}
