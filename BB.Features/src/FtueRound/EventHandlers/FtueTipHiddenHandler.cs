/*
 * When a tip is hidden, lets the balls resume and re-enables their sounds, provided the round
 * model still has balls in sequence. It runs at High priority.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;


namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueTipHiddenHandler : IFtueRoundEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueTipHiddenHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        /// <summary>
        /// High priority places this handler ahead of Normal and Low ones wherever handlers are
        /// ordered by priority.
        /// </summary>
        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.High;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            // When no balls remain in sequence, "tipHidden" is left Unhandled and nothing resumes.
            if (e.Name == "tipHidden" && _infoProvider.RoundModel.HasBallsInSequence)
            {
                view.AllowBallSounds();
                view.ResumeBalls();
                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
