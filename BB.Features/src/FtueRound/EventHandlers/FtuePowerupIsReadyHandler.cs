/*
 * Responds to "powerupIsReady" by recording a powerup-ready pointer in the round model and asking
 * the view to show the powerup pointer after the model's delay. It does this only when the model
 * supplies a delay and no bingo pointer is showing.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtuePowerupIsReadyHandler : IFtueRoundEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtuePowerupIsReadyHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            var roundModel = _infoProvider.RoundModel;

            // The conditions short-circuit left to right, so the model is asked for a delay only
            // for this event name. When a bingo pointer is on screen, the event stays Unhandled.
            if (e.Name == "powerupIsReady" && 
                roundModel.Powerups.TryGetPointerDelay(out int delay) &&
                !view.IsBingoPointerShown)
            {
                // The pointer is recorded in the model before the view is asked to show it.
                roundModel.AddPowerupReadyPointer();
                view.ShowPowerupPointerWithDelay(delay);
                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
