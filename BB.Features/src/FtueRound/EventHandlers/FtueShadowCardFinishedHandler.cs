/*
 * Responds to "shadowCardFinished" by passing all cards of the current round model to the view so
 * it can apply collection items. The event is then reported as Handled.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueShadowCardFinishedHandler : IFtueRoundEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueShadowCardFinishedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "shadowCardFinished")
            {
                // The cards are read from the round model at the time the event arrives.
                view.ApplyCollectionItems(_infoProvider.RoundModel.Cards);
                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
