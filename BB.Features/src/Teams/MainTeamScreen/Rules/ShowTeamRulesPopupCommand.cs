/*
 * Loads the team rules popup with an analytics callback for its blast button. It then shows the
 * popup while in-game notifications are suppressed and maps the outcome to a completed or
 * cancelled result. Cancellation is checked after loading, so nothing is shown once the token has
 * fired.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.InGameNotifications;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Analytics;
using Core;
using Monosyne;

namespace BB.Features.Teams.MainTeamScreen.Rules
{
    public class ShowTeamRulesPopupCommand : IShowTeamRulesPopupCommand
    {
        private readonly ITeamRulesViewFactory _viewFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly INotificationService _notificationService;
        private readonly ITeamsAnalytics _teamsAnalytics;

        public ShowTeamRulesPopupCommand(
            ITeamRulesViewFactory viewFactory, 
            IShowPopupCommand showPopupCommand, 
            INotificationService notificationService,
            ITeamsAnalytics teamsAnalytics)
        {
            _viewFactory = viewFactory;
            _showPopupCommand = showPopupCommand;
            _notificationService = notificationService;
            _teamsAnalytics = teamsAnalytics;
        }

        public async Task<IOperationResult> ExecuteAsync(IViewContext viewContext, CancellationToken token = default)
        {
            // The analytics method group becomes the popup's click action, so each blast click
            // sends the tutorial event.
            var popupResult = await _viewFactory.CreateTeamRulesPopupAsync(_teamsAnalytics.SendTeamTutorialBlastButtonClicked, token);
            if (popupResult.IsCancelled || token.IsCancellationRequested) return OperationResult.Cancelled;

            // The using blocks unwind on every return path: first the popup is disposed, then the
            // notification disabler, so notifications come back only after the popup is gone.
            using (_notificationService.Disable())
            {
                using (var popup = popupResult.Result)
                {
                    var showingResult = await _showPopupCommand.ShowPopupAsync<Unit>(popup, viewContext, token, new TeamsShowingBehavior());
                    // Any outcome other than completed, including a cancelled show, is reported as
                    // Cancelled.
                    return showingResult.IsCompleted ? OperationResult.Completed : OperationResult.Cancelled;
                }
            }
        }
    }
}
