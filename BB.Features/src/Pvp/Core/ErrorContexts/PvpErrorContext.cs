/*
 * PvP failures are tagged with the Pvp domain code and a generic message. The duel-results variant
 * also records which retry attempt was running when it failed.
 */
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.Pvp.Core.ErrorContexts
{
    internal class PvpErrorContext : ErrorContextBase
    {
        public override DomainCode DomainCode => DomainCode.Pvp;
        public override string DomainMessage => "Pvp error.";

    }

    internal class PvpProcessDuelResultsErrorContext : PvpErrorContext
    {
        public readonly int retryAttempt;

        public PvpProcessDuelResultsErrorContext(int retryAttempt)
        {
            this.retryAttempt = retryAttempt;
        }
    }
}
