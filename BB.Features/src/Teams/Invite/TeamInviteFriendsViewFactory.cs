/*
 * Builds the invite-friends views by passing this resolver's asset paths to the shared UI factory.
 * The controller calls CreateTeamInvitePopup and CreateTeamInviteFriendsTeamMemberTooltip once
 * each during initialization, and it disposes both views itself.
 */
using BB.Assets;
using BB.Features.Teams.Invite.View;

namespace BB.Features.Teams.Invite
{
    public class TeamInviteFriendsViewFactory : ITeamInviteFriendsViewFactory
    {
        /// <summary>
        /// Provides the three asset paths. This factory does not build any path itself; all of them
        /// come from the resolver.
        /// </summary>
        private readonly ITeamInviteFriendsPathResolver _teamInviteFriendsPathResolver;
        private readonly IUiFactory _uiFactory;

        public TeamInviteFriendsViewFactory(
            ITeamInviteFriendsPathResolver teamInviteFriendsPathResolver,
            IUiFactory uiFactory)
        {
            _teamInviteFriendsPathResolver = teamInviteFriendsPathResolver;
            _uiFactory = uiFactory;
        }

        public ITeamInviteFriendsPopup CreateTeamInvitePopup()
        {
            return _uiFactory.Create<ITeamInviteFriendsPopup>(_teamInviteFriendsPathResolver.ResolveTeamInviteFriendsPopupPath(), true);
        }
        
        /// <summary>
        /// Creates one row view for a friend from the template asset, separate from the popup
        /// instance.
        /// </summary>
        public TeamInviteFriendsTemplateView CreateTeamInviteFriendsTemplateView()
        {
            return _uiFactory.Create<TeamInviteFriendsTemplateView>(_teamInviteFriendsPathResolver.ResolveTeamInviteFriendsTemplatePath(), true);
        }

        public ITeamInviteFriendsTeamMemberTooltip CreateTeamInviteFriendsTeamMemberTooltip()
        {
            return _uiFactory.Create<ITeamInviteFriendsTeamMemberTooltip>(_teamInviteFriendsPathResolver.ResolveTeamInviteFriendsTeamMemberTooltipPath(), true);
        }
    }
}
