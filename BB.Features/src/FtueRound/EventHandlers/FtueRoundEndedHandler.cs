/*
 * Ends the tutorial round's controller when "roundEnded" arrives, by returning CompleteController
 * instead of Handled.
 */
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;


namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueRoundEndedHandler : IFtueRoundEventHandler
    {
        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView unused, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "roundEnded")
            {
                // CompleteController differs from Unhandled, so TryHandle still returns true; the
                // view is never touched.
                result = FtueTutorialEventHandlerResult.CompleteController;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
