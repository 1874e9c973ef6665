/*
 * Outcome of a duel: success with no error, or failure carrying a ReportableError. The two factory
 * methods build these cases, and the public constructor allows any pairing.
 */
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.Pvp.Duel
{
    internal class PvpDuelResult
    {
        public ReportableError Error { get; }

        public bool Success { get; }

        public PvpDuelResult(bool success, ReportableError error)
        {
            Success = success;
            Error = error;
        }

        public static PvpDuelResult CreateSuccess()
        {
            return new PvpDuelResult(true, null);
        }

        public static PvpDuelResult CreateFailed(ReportableError error)
        {
            return new PvpDuelResult(false, error);
        }
    }
}
