/*
 * Callback through which an invitation row reports a click, with its action type and model.
 */
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.RequestsCenter.Models;

namespace BB.Features.Teams.RequestsCenter.View
{
    internal interface ITeamInvitationsTemplateViewObserver
    {
        void OnInvitationClicked(ITeamInvitationTemplateView template, TeamActionType actionType, TeamInvitationTemplateModel infoModel);
    }
}
