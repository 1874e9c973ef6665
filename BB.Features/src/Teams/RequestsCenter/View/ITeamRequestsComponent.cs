/*
 * Request list in the request center: fill it with SetData or show the no-requests state. Accept
 * events pass the model and the row view; decline events pass only the model.
 */
using BB.Features.Teams.RequestsCenter.Models;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Teams.RequestsCenter.View
{
    public interface ITeamRequestsComponent : IDisposable
    {
        event Action<TeamRequestTemplateModel, ITeamRequestTemplateView> AcceptButtonClicked;
        event Action<TeamRequestTemplateModel> DeclineButtonClicked;

        ContainerNode LoadingContainer { get; }

        void SetNoRequestsState();
        void SetData(TeamRequestsTableModel dataModel);
    }
}
