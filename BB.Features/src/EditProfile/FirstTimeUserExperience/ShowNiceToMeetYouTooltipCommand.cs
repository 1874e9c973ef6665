/*
 * Creates the "nice to meet you" tooltip, puts the user's name in it, sends its impression event
 * and shows it. The method returns only once the tooltip's show task finishes, and the tooltip is
 * disposed on the way out.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.EditProfile.Analytics;
using BB.Features.EditProfile.FirstTimeUserExperience.Views;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.EditProfile.FirstTimeUserExperience
{
    internal class ShowNiceToMeetYouTooltipCommand : IShowNiceToMeetYouTooltipCommand
    {
        private readonly IEditProfileViewsFactory _viewsFactory;
        private readonly IEditProfileAnalytics _analytics;

        public ShowNiceToMeetYouTooltipCommand(IEditProfileViewsFactory viewsFactory, IEditProfileAnalytics analytics)
        {
            _viewsFactory = viewsFactory;
            _analytics = analytics;
        }

        public async Task ExecuteAsync(string userName, IViewContext viewContext, CancellationToken token)
        {
            OperationResult<INiceToMeetYouTooltip> tooltipResult = await _viewsFactory.CreateNiceToMeetYouTooltipAsync(token);
            // If the token was cancelled or creation was cancelled, any tooltip that did get
            // created is disposed without being shown.
            if (token.IsCancellationRequested || tooltipResult.IsCancelled)
            {
                tooltipResult.DisposeIfCompleted();
                return;
            }

            using (var tooltip = tooltipResult.Result)
            {
                tooltip.SetUserName(userName);
                
                _analytics.SendNiceToMeetYouTooltipImpression();
                
                // Waits until the tooltip hides; the using block then disposes it.
                await tooltip.ShowAsync(viewContext.View);
            }
        }
    }
}
