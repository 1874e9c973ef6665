/*
 * Responds to "shadowCardPopupShown" by starting the shadow-card animation in the view. The
 * animation duration in milliseconds comes from the round model's shadow card.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueShadowCardPopupShownHandler : IFtueRoundEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueShadowCardPopupShownHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "shadowCardPopupShown")
            {
                // TryHandle does not wait on this call. Handled is returned as soon as the call
                // returns, not when the animation ends.
                view.AnimateShadowCardAsync(_infoProvider.RoundModel.ShadowCard.FlyDurationMs);
                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
