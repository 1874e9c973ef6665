/*
 * Creates the team header UI objects by loading content through the UI factory at paths from the
 * header path resolver. The header view also needs the team logo path, which the team management
 * resolver derives from the model's LogoId, and the view is set up with the model before it is
 * returned. The two tooltips are returned as created, with no further setup.
 */
using BB.Assets;
using BB.Features.Teams.MainTeamHeader.Views;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.TeamManagement;

namespace BB.Features.Teams.MainTeamHeader
{
    public class TeamHeaderViewFactory : ITeamHeaderViewFactory
    {
        
        private readonly IUiFactory _uiFactory;
        private readonly ITeamHeaderPathResolver _headerPathResolver;
        private readonly ITeamManagementPathResolver _teamManagementPathResolve;

        public TeamHeaderViewFactory(IUiFactory uiFactory, ITeamHeaderPathResolver headerPathResolver, ITeamManagementPathResolver teamManagementPathResolve)
        {
            _uiFactory = uiFactory;
            _headerPathResolver = headerPathResolver;
            _teamManagementPathResolve = teamManagementPathResolve;
        }

        public ITeamHeaderView GetTeamHeaderView(TeamModel teamModel)
        {
            // Resolved first so that SetupHeader receives both the model and the logo path in one
            // call.
            string logoPath = _teamManagementPathResolve.GetTeamLogoPath(teamModel.LogoId);
            ITeamHeaderView teamHeaderView = _uiFactory.Create<ITeamHeaderView>(_headerPathResolver.GetTeamHeaderPath(), true);
            teamHeaderView.SetupHeader(teamModel, logoPath);
            return teamHeaderView;
        }

        public ITeamHeaderContextMenuTooltip GetHeaderContextMenuTooltip()
        {
            return _uiFactory.Create<ITeamHeaderContextMenuTooltip>(_headerPathResolver.GetHeaderContextMenuPath(), true);
        }

        public ITeamIsFullHeaderTooltip GetTeamIsFullTooltip()
        {
            return _uiFactory.Create<ITeamIsFullHeaderTooltip>(_headerPathResolver.GetTeamIsFullPath(), true);
        }
    }
}
