/*
 * Opens the garden-unavailable popup for the current chef session and then records an analytics
 * impression. The popup path comes from the session id, and the popup is shown with the
 * no-tap-outside behaviour. Once that awaited call returns, the impression is sent with the same
 * session id.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.Features.Chef.Popup.Garden.UnavailablePopup
{
    internal class ShowGardenUnavailablePopupCommand : IShowGardenUnavailablePopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IChefAnalytics _chefAnalytics;
        
        public ShowGardenUnavailablePopupCommand(IShowPopupCommand showPopupCommand, ChefSession chefSession, IChefResourcesPathResolver chefResourcesPathResolver, IChefAnalytics chefAnalytics)
        {
            _showPopupCommand = showPopupCommand;
            _chefSession = chefSession;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefAnalytics = chefAnalytics;
        }
        
        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            await _showPopupCommand.CreateAndShowPopupAsync<IChefGardenUnavailablePopup, Unit>(
                _chefResourcesPathResolver.GetGardenUnavailablePopupPath(_chefSession.Id), viewContext, token, null, ShowingBehaviors.DefaultNoTapOutside);

            // A cancelled token skips the impression, so a cancelled show sends no analytics
            // event.
            if (token.IsCancellationRequested) return;

            _chefAnalytics.SendGardenUnavailablePopupImpression(_chefSession.Id);
        }
    }
}
