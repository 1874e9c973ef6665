/*
 * Builds request-center views through the UI factory, taking each asset path from the path
 * resolver. The popup is created as its interface type. The two row templates are created as their
 * concrete view types, so the factory instantiates those classes directly.
 */
using BB.Assets;
using BB.Features.Teams.Common;

namespace BB.Features.Teams.RequestsCenter
{
    internal class TeamRequestsCenterViewFactory : ITeamRequestsCenterViewFactory
    {
        private readonly ITeamRequestsCenterPathResolver _teamRequestsCenterPathResolver;
        private readonly IUiFactory _uiFactory;
        
        public TeamRequestsCenterViewFactory(
            ITeamRequestsCenterPathResolver teamRequestsCenterPathResolver,
            IUiFactory uiFactory)
        {
            _teamRequestsCenterPathResolver = teamRequestsCenterPathResolver;
            _uiFactory = uiFactory;
        }

        public View.ITeamRequestsCenterPopup CreateTeamRequestsCenterPopup()
        {
            return _uiFactory.Create<View.ITeamRequestsCenterPopup>(_teamRequestsCenterPathResolver.ResolveTeamRequestsCenterPopupPath(), true);
        }

        public View.ITeamRequestTemplateView CreateTeamRequestTemplateView()
        {
            // Created as the concrete TeamRequestTemplateView but returned through its interface,
            // unlike the invitation template below, which is returned as the concrete type.
            return _uiFactory.Create<View.TeamRequestTemplateView>(_teamRequestsCenterPathResolver.ResolveTeamRequestTemplatePath(), true);
        }

        public View.TeamInvitationTemplateView CreateTeamInvitationsTemplateView()
        {
            return _uiFactory.Create<View.TeamInvitationTemplateView>(_teamRequestsCenterPathResolver.ResolveTeamInvitationTemplatePath(), true);
        }
    }
}
