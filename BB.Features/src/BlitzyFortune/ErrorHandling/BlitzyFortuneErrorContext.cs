/*
 * Supplies the BlitzyFortune domain code and a fixed domain message to the shared error-reporting
 * base context.
 */
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.BlitzyFortune.ErrorHandling
{
    internal class BlitzyFortuneErrorContext : ErrorContextBase
    {
        public override DomainCode DomainCode => DomainCode.BlitzyFortune;
        public override string DomainMessage => "BlitzyFortune error";
    }
}
