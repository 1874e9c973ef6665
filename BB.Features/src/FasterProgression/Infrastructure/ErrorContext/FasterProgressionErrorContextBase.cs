/*
 * Base error context that gives every derived context the FasterProgression domain code and one
 * fixed domain message, so derived classes only add their own fields.
 */
using BB.Features.ErrorHandling.ErrorReporter;
using ErrorReporter = BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.FasterProgression.Infrastructure.ErrorContext
{
    internal class FasterProgressionErrorContextBase : ErrorContextBase
    {
        public override DomainCode DomainCode => DomainCode.FasterProgression;
        public override string DomainMessage => "FasterProgression error.";
    }
}
