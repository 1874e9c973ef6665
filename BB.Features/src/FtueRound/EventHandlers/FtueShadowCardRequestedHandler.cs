/*
 * Responds to the "shadowCardShowing" event by handing the round model's shadow card to the view
 * to display. The event is then reported as Handled.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueShadowCardRequestedHandler : IFtueRoundEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;
        
        public FtueShadowCardRequestedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            // The event name checked here is "shadowCardShowing"; no other name is handled.
            if (e.Name == "shadowCardShowing")
            {
                view.ShowShadowCard(_infoProvider.RoundModel.ShadowCard);
                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
