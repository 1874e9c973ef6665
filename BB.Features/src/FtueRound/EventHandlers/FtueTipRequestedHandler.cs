/*
 * Shows tutorial tips tied to incoming events. For any event the round's tip set recognizes, it
 * picks a matching tip if one exists and shows it in the way its type requires, then counts the
 * event. Pausing tips stop the balls, or are queued while missed daubs are shown. Auto-closing
 * tips are simply shown. Daub-alert tips use the scripted round's alert time.
 */
using BB.Features.Ftue.Infrastructure;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using System.Diagnostics.CodeAnalysis;


namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueTipRequestedHandler : IFtueRoundEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;
        private readonly IFtueInfoFacade _infoFacade;

        public FtueTipRequestedHandler(
            IFtueRoundInfoProvider infoProvider,
            IFtueInfoFacade infoFacade)
        {
            _infoProvider = infoProvider;
            _infoFacade = infoFacade;
        }

        /// <summary>
        /// Low priority places this handler after Normal and High ones wherever handlers are
        /// ordered by priority.
        /// </summary>
        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Low;

        public bool TryHandle(
            FtueEvent e,
            IFtueRoundView view,
            
            out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            var tips = _infoProvider.RoundModel.Tips;
            // A round with no tips set leaves every event Unhandled.
            if (tips != null && tips.ContainTips(e))
            {
                FtueTipBase tipBase;
                // ContainTips can be true while TryGetTip finds nothing. In that case no tip is
                // shown, but the event is still counted and reported as Handled.
                if (tips.TryGetTip(e, out tipBase))
                {
                    switch (tipBase)
                    {
                        case FtueRequestingPauseTip stickingTip:
                            // While missed daubs are on screen, the pausing tip is queued through
                            // AddDelayedTip rather than shown, and the balls keep running.
                            if (view.IsMissedDaubsShown)
                            {
                                tips.AddDelayedTip(stickingTip);
                            }
                            else
                            {
                                view.PauseBalls();
                                view.ShowTip(stickingTip);
                            }
                            break;

                        case FtueAutoClosingTip autoClosingTip:
                            view.ShowTip(autoClosingTip);
                            break;

                        case FtueDaubAlertTip tip:
                            view.ShowDaubAlertTip(tip, _infoFacade.StepsContext.ScriptedRound.DaubAlertTime);
                            break;
                    }
                }

                // Counting happens after any tip is shown, so the tip is chosen from the count as
                // it was before this event.
                tips.CountEvent(e);
                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
