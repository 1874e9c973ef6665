/*
 * Drives the tutorial round screen. The base controller creates the view through the views
 * factory, then configures and attaches it. OnViewAdded then may show a welcome-back popup,
 * reporting its impression and click to analytics, before starting the round with the round
 * model's cards. Handler results need no extra work here, so HandleResultAsync finishes at once.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Ftue.Analytics;
using BB.Features.FtueRound.EventHandlers;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Views;
using Core;

namespace BB.Features.FtueRound
{
    public class FtueRoundController : FtueTutorialViewControllerBase<IFtueRoundView>
    {
        private readonly IFtueRoundInfoProvider _infoProvider;
        private readonly IFtueRoundViewsFactory _viewsFactory;
        private readonly IFtueAnalytics _analytics;

        public FtueRoundController(
            IFtueRoundInfoProvider infoProvider,
            IFtueRoundViewsFactory viewsFactory,
            IFtueAnalytics analytics,
            IFtueRoundEventHandler[] eventHandlers) : base(infoProvider, eventHandlers)
        {
            _infoProvider = infoProvider;
            _viewsFactory = viewsFactory;
            _analytics = analytics;
        }

        protected override Task<OperationResult<IFtueRoundView>> CreateViewAsync()
        {
            return _viewsFactory.CreateRoundViewAsync(StopToken);
        }

        protected override async void OnViewAdded()
        {
            var round = _infoProvider.RoundModel;

            if (round.ShouldShowWelcomeBackPopup)
            {
                _analytics.SendWelcomeBackImpression();
                await View.ShowWelcomeBackPopupAsync();
                // The controller may be stopped while the popup is awaited. Cancelling here keeps
                // the click event from being sent and the round from starting on a dead
                // controller.
                if (IsControllerDead)
                {
                    Cancel();
                    return;
                }
                _analytics.SendWelcomeBackClick();
            }

            View.StartRound(round.Cards);
        }

        protected override Task HandleResultAsync(FtueTutorialEventHandlerResult result)
        {
            return Task.CompletedTask;
        }
    }
}
