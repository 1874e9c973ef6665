/*
 * Runs a confirm-then-switch flow that moves the player to another team. ExecuteAsync fetches the
 * current team under a spinner, builds a SwitchTeamViewModel from that team's name and the
 * requested team, and awaits a SwitchTeamController that shows the confirmation popup.
 * SwitchTeamAsync asks the service to switch only when that controller finishes without being
 * cancelled, and HandleSwitchResultAsync then reacts to a full team. Every step uses the calling
 * controller's StopToken, and any cancellation returns a freshly constructed OperationResult
 * instead of a service result.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Teams.CommonModules.Switch.Models;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Common.Views;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.CommonModules.Switch
{
    internal class OpenSwitchTeamPopupCommand : IOpenSwitchTeamPopupCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ITeamsCommunicationService _teamsCommunicationService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ITeamsPathResolver _teamsPathResolver;
        private readonly ITeamsEventDispatcher _eventDispatcher;

        public OpenSwitchTeamPopupCommand(ICreateControllerCommand createControllerCommand,
            ITeamsCommunicationService teamsCommunicationService, IOverlayFactory overlayFactory,
            IShowPopupCommand showPopupCommand,
            ITeamsPathResolver teamsPathResolver, ITeamsEventDispatcher eventDispatcher)
        {
            _createControllerCommand = createControllerCommand;
            _teamsCommunicationService = teamsCommunicationService;
            _overlayFactory = overlayFactory;
            _showPopupCommand = showPopupCommand;
            _teamsPathResolver = teamsPathResolver;
            _eventDispatcher = eventDispatcher;
        }

        /// <summary>
        /// The controller's StopToken is the only cancellation source for the whole flow; stopping
        /// the controller during any await ends the flow with a default OperationResult.
        /// </summary>
        public async Task<IOperationResult<JoinTeamResult>> ExecuteAsync(SwitchTeamModel model, ControllerBase controller,
            IViewContext viewContext)
        {
            var token = controller.StopToken;

            OperationResult<TeamModel> getCurrentTeamOperation;
            // The spinner covers only the fetch. Leaving the using block removes it before the
            // confirmation popup is created.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                getCurrentTeamOperation = await _teamsCommunicationService.GetMyTeamInfoAsync(token, viewContext);

                if (getCurrentTeamOperation.IsCancelled || controller.StopToken.IsCancellationRequested)
                {
                    return new OperationResult<JoinTeamResult>();
                }
            }

            var viewModel = new SwitchTeamViewModel(getCurrentTeamOperation.Result.Name, model.NewTeamName,
                model.IsPrivate);
            // The controller completes only when its popup's show operation completes, and it
            // cancels otherwise; a cancelled result stops the flow here, so the service switch
            // runs only after a completed popup.
            var switchTeamControllerResult = await _createControllerCommand.CreateAndAddControllerAsync<SwitchTeamController, SwitchTeamViewModel, Unit>(controller, viewModel, viewContext: viewContext, cancellationToken: token);

            if (switchTeamControllerResult.IsCancelled || controller.StopToken.IsCancellationRequested)
            {
                return new OperationResult<JoinTeamResult>();
            }

            return await SwitchTeamAsync(model, viewContext, token);
        }

        private async Task<IOperationResult<JoinTeamResult>> SwitchTeamAsync(SwitchTeamModel model,
            IViewContext viewContext,
            System.Threading.CancellationToken token)
        {
            // The service call gets a child context that is disposed when the switch ends, while
            // the overlay and the full-team popup use the parent viewContext.
            using (var childViewContext = viewContext.CreateChild())
            {
                IOperationResult<JoinTeamResult> switchTeamOperation;
                using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
                {
                    switchTeamOperation = await _teamsCommunicationService.SwitchTeamAsync(model.NewTeamId, childViewContext, token);
                    if (token.IsCancellationRequested || switchTeamOperation.IsCancelled)
                    {
                        return new OperationResult<JoinTeamResult>();
                    }
                }

                // This runs after the spinner's using block has closed, so the team-is-full popup
                // appears with the overlay already removed. A cancellation while that popup is up
                // replaces the switch result with a default one.
                await HandleSwitchResultAsync(viewContext, switchTeamOperation, token);

                if (token.IsCancellationRequested)
                {
                    return new OperationResult<JoinTeamResult>();
                }

                // The result is returned unchanged for success and failure alike, TeamIsFull
                // included, so callers inspect Result themselves.
                return switchTeamOperation;
            }
        }

        private async Task HandleSwitchResultAsync(IViewContext viewContext,
            IOperationResult<JoinTeamResult> switchTeamOperation, System.Threading.CancellationToken token)
        {
            // Acts only on a completed operation whose Result is TeamIsFull. The background sound
            // is switched off before the full-team popup is awaited.
            if (switchTeamOperation.IsCompleted && switchTeamOperation.Result == JoinTeamResult.TeamIsFull)
            {
                _eventDispatcher.DispatchBackgroundSoundStateChanged(false);

                await _showPopupCommand.CreateAndShowPopupAsync<ITeamIsFullPopup, Unit>(_teamsPathResolver.ResolveTeamIsFullErrorPopupPath(), viewContext, token,
                    showingBehavior: new TeamsShowingBehavior());
            }
        }
    }
}
