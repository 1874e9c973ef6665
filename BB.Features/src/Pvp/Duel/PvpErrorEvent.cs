/*
 * Controller event carrying a ReportableError, which PvpDuelController handles by completing as
 * failed; the second constructor builds the error from a code and message.
 */
using BB.Controllers;
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.Pvp.Duel
{
    internal class PvpErrorEvent : IEvent
    {
        public readonly ReportableError Error;

        public PvpErrorEvent(ReportableError error)
        {
            Error = error;
        }

        public PvpErrorEvent(int errorCode, string message)
        {
            Error = new ReportableError(errorCode, message);
        }
    }
}
