/*
 * Opens teams for the gradual-unlock flow by sending the teams command a navigation model for the
 * join popup; CanOpen claims only GradualUnlockFeature.Teams.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Teams.Common.Commands;
using BB.Features.Teams.Common.Models;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.FeatureUnlocked.FeatureOpeners
{
    internal class TeamFeatureOpener : IGradualUnlockFeatureOpener
    {
        private readonly IOpenTeamsCommand _openTeamsCommand;

        public TeamFeatureOpener(IOpenTeamsCommand openTeamsCommand)
        {
            _openTeamsCommand = openTeamsCommand;
        }

        public bool CanOpen(GradualUnlockFeature feature)
        {
            return feature == GradualUnlockFeature.Teams;
        }

        /// <summary>
        /// Returns the command's task directly without awaiting it, so there is no fallback popup
        /// and the outcome is whatever the teams command yields; the fourth argument is passed as
        /// null.
        /// </summary>
        public Task OpenAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            var navigationModel = TeamNavigationModel.Create(TeamNavigationType.JoinPopup);
            return _openTeamsCommand.ExecuteAsync(controller, navigationModel, viewContext, null, token);
        }
    }
}
