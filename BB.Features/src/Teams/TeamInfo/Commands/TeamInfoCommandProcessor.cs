/*
 * Carries out the team-info actions for a team viewed directly, with every team id taken from the
 * viewed team in the view model. Join and cancel pass that id straight to the join command and the
 * communication service. Switching opens the switch-team popup rather than switching at once. Each
 * method returns the callee's task without awaiting it.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Teams.Common.Commands;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.CommonModules.Switch;
using Core;

namespace BB.Features.Teams.TeamInfo.Commands
{
    internal class TeamInfoCommandProcessor : ITeamInfoCommandProcessor
    {
        private readonly ViewTeamModel _viewTeamModel;
        private readonly ITeamsCommunicationService _teamsCommunicationService;
        private readonly IOpenSwitchTeamPopupCommand _openSwitchTeamPopupCommand;
        private readonly IJoinTeamCommand _joinTeamCommand;

        public TeamInfoCommandProcessor(ViewTeamModel viewTeamModel, ITeamsCommunicationService teamsCommunicationService, 
            IOpenSwitchTeamPopupCommand openSwitchTeamPopupCommand, IJoinTeamCommand joinTeamCommand)
        {
            _viewTeamModel = viewTeamModel;
            _teamsCommunicationService = teamsCommunicationService;
            _openSwitchTeamPopupCommand = openSwitchTeamPopupCommand;
            _joinTeamCommand = joinTeamCommand;
        }

        public Task<IOperationResult<JoinTeamResult>> JoinTeamAsync(IViewContext viewContext, CancellationToken token)
        {
            return _joinTeamCommand.ExecuteAsync(_viewTeamModel.ViewedTeam.Id, viewContext, token);
        }

        public Task<IOperationResult<JoinTeamResult>> SwitchTeamAsync(bool isPrivate, ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            var myTeamId = _viewTeamModel.MyTeam.TeamId;
            var team = _viewTeamModel.ViewedTeam;
            // Unlike the invitation path, the privacy flag comes from the caller's isPrivate
            // argument rather than from the team model.
            var swithModel = new CommonModules.Switch.Models.SwitchTeamModel(myTeamId, team.Id, team.Name, isPrivate);
            return _openSwitchTeamPopupCommand.ExecuteAsync(swithModel, controller, viewContext);
        }

        /// <summary>
        /// No event is dispatched after cancelling here, unlike the invitation path; the service
        /// task is handed back as is.
        /// </summary>
        public Task<IOperationResult> CancelRequestAsync(IViewContext viewContext, CancellationToken token)
        {
            return _teamsCommunicationService.CancelRequestTeamAsync(_viewTeamModel.ViewedTeam.Id, viewContext, token);
        }
    }
}
