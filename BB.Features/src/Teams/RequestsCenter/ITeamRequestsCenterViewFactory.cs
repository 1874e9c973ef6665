/*
 * Creates the request center popup and its row views; the invitation row comes back as a concrete
 * TeamInvitationTemplateView.
 */
using BB.Features.Teams.RequestsCenter.View;

namespace BB.Features.Teams.RequestsCenter
{
    internal interface ITeamRequestsCenterViewFactory
    {
        ITeamRequestsCenterPopup CreateTeamRequestsCenterPopup();
        ITeamRequestTemplateView CreateTeamRequestTemplateView();
        TeamInvitationTemplateView CreateTeamInvitationsTemplateView();
    }
}
