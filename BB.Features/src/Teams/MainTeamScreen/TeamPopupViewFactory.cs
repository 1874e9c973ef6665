/*
 * Builds the team home popup and its shared goal tooltips through the UI factory. Scene paths come
 * from the popup path resolver, and the logo path comes from the team management resolver.
 */
using BB.Assets;
using BB.Features.Teams.MainTeamScreen.Views;
using BB.Features.Teams.TeamManagement;

namespace BB.Features.Teams.MainTeamScreen
{
    public class TeamPopupViewFactory : ITeamPopupViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly ITeamManagementPathResolver _managementPathResolver;
        private readonly ITeamPopupPathResolver _teamPopupPathResolver;

        public TeamPopupViewFactory(IUiFactory uiFactory, ITeamManagementPathResolver managementPathResolver, ITeamPopupPathResolver teamPopupPathResolver)
        {
            _uiFactory = uiFactory;
            _managementPathResolver = managementPathResolver;
            _teamPopupPathResolver = teamPopupPathResolver;
        }
        
        /// <summary>
        /// The logo id is turned into a path and handed to the popup, which assigns it to its
        /// remote logo node; the popup is returned with its logo already set.
        /// </summary>
        public ITeamPopup CreateTeamPopup(string logoId)
        {
            var popup = _uiFactory.Create<ITeamPopup>(_teamPopupPathResolver.GetTeamPopupPath());
            var path = _managementPathResolver.GetTeamLogoPath(logoId);
            popup.SetTeamLogo(path);
            return popup;
        }

        /// <summary>
        /// The progress and claim tooltips share the ISharedGoalInfoTooltip type and differ only in
        /// the scene path they load.
        /// </summary>
        public ISharedGoalInfoTooltip CreateSharedGoalProgressTooltip()
        {
            return _uiFactory.Create<ISharedGoalInfoTooltip>(_teamPopupPathResolver.GetSharedGoalProgressTooltip());
        }
        
        public ISharedGoalInfoTooltip CreateSharedGoalClaimTooltip()
        {
            return _uiFactory.Create<ISharedGoalInfoTooltip>(_teamPopupPathResolver.GetSharedGoalClaimTooltip());
        }
    }
}
