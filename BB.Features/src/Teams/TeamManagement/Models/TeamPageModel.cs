/*
 * Bundles what a team page is built from: the team's data, the container node used as its popup
 * canvas, and the team management config, each fixed at construction.
 */
using BB.Features.Teams.Common.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.TeamManagement.Models
{
    internal class TeamPageModel
    {
        public readonly ContainerNode TeamPopupCanvas;
        public readonly TeamModel TeamModel;
        public readonly TeamManagementConfig Config;

        public TeamPageModel(TeamModel teamModel, ContainerNode teamPopupCanvas, TeamManagementConfig config)
        {
            TeamModel = teamModel;
            TeamPopupCanvas = teamPopupCanvas;
            Config = config;
        }
    }
}
