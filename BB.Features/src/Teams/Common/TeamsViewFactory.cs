/*
 * Builds team UI views by taking an asset path from one of three path sources and handing it to
 * the UI factory. The synchronous methods return the view directly. The sounds and remove-member
 * methods go through CreateOrDisposeAsync with a cancellation token and return an OperationResult.
 * The remove-member popup also receives the user name before it is returned.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Teams.CommonModules.JoinToPrivateTeamApproved;
using BB.Features.Teams.CommonModules.MemberTooltip.Views;
using BB.Features.Teams.CommonModules.Switch.Views;
using BB.Features.Teams.Find;
using BB.Features.Teams.Find.Views;
using BB.Features.Teams.Common.Views;
using Core;

namespace BB.Features.Teams.Common
{
    internal class TeamsViewFactory : ITeamsViewFactory
    {
        /// <summary>
        /// Path source for the find-team views: the level and full tooltips, the popup, both
        /// templates and the switch popup.
        /// </summary>
        private readonly IFindTeamPathResolver _pathResolver;
        /// <summary>
        /// Path source for the member tooltip and the remove-member popup.
        /// </summary>
        private readonly ITeamsPathProvider _teamsPathProvider;
        /// <summary>
        /// Path source for the sounds view, the admin full tooltip and the private team approved
        /// popup.
        /// </summary>
        private readonly ITeamsPathResolver _teamsPathResolver;
        private readonly IUiFactory _uiFactory;

        public TeamsViewFactory(IFindTeamPathResolver pathResolver, ITeamsPathProvider teamsPathProvider, IUiFactory uiFactory, ITeamsPathResolver teamsPathResolver)
        {
            _pathResolver = pathResolver;
            _uiFactory = uiFactory;
            _teamsPathResolver = teamsPathResolver;
            _teamsPathProvider = teamsPathProvider;
        }

        public ITeamsMemberTooltip CreateTeamsMemberTooltip()
        {
            // Every synchronous Create call here passes true as the second argument; what that
            // flag means is defined by IUiFactory.
            return _uiFactory.Create<ITeamsMemberTooltip>(_teamsPathProvider.GetTeamMemberTooltipPath(),true);
        }

        /// <summary>
        /// Returns the factory's task unchanged, forwarding the token so the factory can cancel.
        /// </summary>
        public Task<OperationResult<ITeamSoundsView>> CreateTeamSoundsViewAsync( CancellationToken token)
        {
            return _uiFactory.CreateOrDisposeAsync<ITeamSoundsView>(_teamsPathResolver.ResolveTeamSoundsPath(), token);
        }

        public ITeamJoinLevelTooltip CreateJoinLevelTooltip()
        {
            return _uiFactory.Create<ITeamJoinLevelTooltip>(_pathResolver.ResolveJoinLevelTooltipPath(), true);
        }

        public ITeamIsFullTooltip CreateTeamIsFullTooltip()
        {
            return _uiFactory.Create<ITeamIsFullTooltip>(_pathResolver.ResolveTeamIsFullTooltipPath(), true);
        }

        public IAdminTeamIsFullTooltip CreateAdminTeamIsFullTooltip()
        {
            return _uiFactory.Create<IAdminTeamIsFullTooltip>(_teamsPathResolver.ResolveAdminTeamIsFullTooltipPath(), true);
        }
        
        public IFindTeamPopup CreateFindTeamPopup()
        {
            return _uiFactory.Create<IFindTeamPopup>(_pathResolver.ResolvePopupPath(), true);
        }

        public IFindTeamTemplate CreateFindTeamTemplate()
        {
            // Creates the concrete FindTeamTemplate type and returns it through the interface;
            // CreateLoadMoreTemplate does the same with FindTeamLoadMoreTemplate.
            return _uiFactory.Create<FindTeamTemplate>(_pathResolver.ResolveTemplatePath(), true);
        }

        public ISwitchTeamPopup CreateSwitchTeamPopup()
        {
            return _uiFactory.Create<ISwitchTeamPopup>(_pathResolver.ResolveSwitchTeamPopupPath(), true);
        }

        public IJoinToPrivateTeamApprovedPopup CreateJoinToPrivateTeamApprovedPopup()
        {
            return _uiFactory.Create<IJoinToPrivateTeamApprovedPopup>(_teamsPathResolver.ResolveJoinToPrivateTeamApprovedPopupPath(), true);
        }

        public async Task<OperationResult<ITeamRemoveMemberPopup>> CreateRemoveMemberPopupAsync(string userName, 
            CancellationToken token)
        {
            var popup = await _uiFactory.CreateOrDisposeAsync<ITeamRemoveMemberPopup>(_teamsPathProvider.GetRemoveMemberPopupPath(), token);
            // The user name is set only when creation completed; any other result is returned
            // untouched for the caller to inspect.
            if (popup.IsCompleted)
            {
                popup.Result.SetUserName(userName);
            }

            return popup;
        }

        public IFindTeamLoadMoreTemplate CreateLoadMoreTemplate()
        {
            return _uiFactory.Create<FindTeamLoadMoreTemplate>(_pathResolver.ResolveLoadMoreTemplate(), true);
        }
    }
}
